/*
 * Captures the rendered screen into a texture when asked, shows it and writes it as the JPEG used
 * for sharing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using DG.Tweening;

public class Screenshoot : Singleton<Screenshoot> {
	public Texture2D tex { get; private set; }

	public bool grab = false;
	public Image img;
	public Image doneIco;
	public Transform endPosition;


	void OnPostRender() {
		int width = Screen.width;
		int height = Screen.height;
		// grab is a one-shot request: it is cleared after a single capture, so one frame is
		// grabbed per request.
		if (grab) {
	        tex = new Texture2D(width, height, TextureFormat.RGB24, false);

			// Reading after the frame is rendered takes the full screen, from the bottom-left
			// corner, into the RGB24 texture.
			tex.ReadPixels(new Rect(0, 0, width, height), 0, 0, false);

			tex.Apply();

			if (img)
			img.sprite = Sprite.Create(tex,new Rect(0f , 0f , width , height ),new Vector2(0.5f, 0.5f));

			grab = false;
			SaveScreenshot();
		}	
    }

	public void ShowScreenshoot() {
		img.DOFade (1f, 0.5f);
		doneIco.DOFade (1f, 0.5f);
	}

	public void SaveScreenshot() {
		// Writes to the same path that ShareImage sends.
		File.WriteAllBytes(ShareImage.imagePath, tex.EncodeToJPG());
	}
}
