/*
 * Fades every image and the text to half alpha over flashTime, then to zero over the next
 * flashTime, and deactivates the object at the end, so each enable replays the flash.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FlashMessage : MonoBehaviour {
	
	public Image[] images;
	public Text text;
	public float flashTime;

	// Methods
	void OnEnable() {
		var seq = DOTween.Sequence ();
		// images[0] is appended directly, so at least one image is required.
		seq.Append (images [ 0 ].DOFade (0.5f, flashTime));
		for ( int i = 1; i < images.Length; i++ ) {
			seq.Insert ( 0, images [ i ].DOFade (0.5f, flashTime));
		}
		seq.Insert ( 0, text.DOFade (0.5f, flashTime));
	
		for ( int i = 0; i < images.Length; i++ ) {
			seq.Insert ( flashTime, images [ i ].DOFade (0, flashTime));
		}
		seq.Insert ( flashTime, text.DOFade (0, flashTime));
		seq.OnComplete ( () => {
			gameObject.SetActive( false );
		});
	}

}
