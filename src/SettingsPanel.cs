/*
 * Runs the settings panel: the animator's open flag drives the panel's state, which is mirrored
 * into the game controller, and music, sound and help controls are refreshed from player data.
 */
using UnityEngine;

public class SettingsPanel : Singleton<SettingsPanel> {
	
	public UnityEngine.UI.Selectable music;
	public UnityEngine.UI.Selectable sound;
	public GameObject help;
	public UnityEngine.UI.Button playButton;
	public UnityEngine.UI.Button[] panelButtons;

	Animator animator;

	/// <summary>
	/// While the panel is open, the other panel buttons are made non-interactive, and they are
	/// released when it closes.
	/// </summary>
	private void LockPanelButtons(bool isLock) {
		if (panelButtons == null)
			return;
		foreach(UnityEngine.UI.Button button in panelButtons) {
			button.interactable = !isLock;
		}
	}

	public bool isOpen() {
		return animator.GetBool ("open");
	}

	public void OnSettings() {

		// Toggles the current state, then updates the controller, the animator and the lock
		// together so they agree.
		bool open = !animator.GetBool ("open");
		GameController.instance.isSettingsOpen = open;
		animator.SetBool ("open", open);
		LockPanelButtons (open);
	}

	public void Close() {
		bool open = false;
		GameController.instance.isSettingsOpen = open;
		animator.SetBool ("open", open);
		LockPanelButtons (open);
	}

	public void EnablePlayButton() {
		playButton.interactable = true;
	}

	/// <summary>
	/// Unlike OnSettings and Close, this leaves the panel buttons' lock unchanged.
	/// </summary>
	public void Open() {
		bool open = true;
		GameController.instance.isSettingsOpen = open;
		animator.SetBool ("open", open);
	}
	/// <summary>
	/// The music and sound controls show each setting through interactable. Help is hidden on
	/// levels below 3 in the ground world, for example at level 2 there, and shown everywhere else.
	/// </summary>
	void UpdatePanel() {
		music.interactable = PlayerData.isMusik;
		sound.interactable = PlayerData.isSound;
		if (GameController.curLevel < 3 && GameController.curWorld == LevelsWorlds.ground)
			help.SetActive (false);
		else
			help.SetActive (true);
	}

	public void OnMusic() {
		PlayerData.isMusik = !PlayerData.isMusik;
		SoundManager.instance.PlayMusik (PlayerData.isMusik);
		UpdatePanel ();
	}
	
	public void OnSound() {
		PlayerData.isSound = !PlayerData.isSound;
		UpdatePanel ();
	}

	// Use this for initialization
	void Start () {

		UpdatePanel ();
		// The animator is fetched after UpdatePanel, which does not need it.
		animator = GetComponent<Animator> ();
		if (animator != null && GameController.instance != null)
			GameController.instance.isSettingsOpen = animator.GetBool("open");
	
	}
}
