/*
 * Shows PlayerData.goldStars in the attached Text, first through a call 0.01 seconds after Start
 * and then whenever UpdateView is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldenStarsShow : Singleton< GoldenStarsShow > {
	
	// Fields
	Text text;
	
	// Methods
	void Start () {
		text = GetComponent <Text>();
		Invoke ("UpdateView", 0.01f );
	}
	
	public void UpdateView() {
		text.text = PlayerData.goldStars.ToString();
	}
}
