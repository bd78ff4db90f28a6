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
		seq.Append (ShortcutExtensions46.DOFade (images [ 0 ], 0.5f, flashTime));
		for ( int i = 1; i < images.Length; i++ ) {
			seq.Insert ( 0, ShortcutExtensions46.DOFade (images [ i ], 0.5f, flashTime));
		}
		seq.Insert ( 0, ShortcutExtensions46.DOFade (text, 0.5f, flashTime));
	
		for ( int i = 0; i < images.Length; i++ ) {
			seq.Insert ( flashTime, ShortcutExtensions46.DOFade (images [ i ], 0, flashTime));
		}
		seq.Insert ( flashTime, ShortcutExtensions46.DOFade (text, 0, flashTime));
		seq.OnComplete ( () => {
			gameObject.SetActive( false );
		});
	}

}
