/*
 * Handles the game scene's UI buttons and dialogs: truck movement, restart, home, next level,
 * rating, help offered behind video ads, recording and the magnifier. Dialog objects held by
 * GameController are shown and hidden from here. DrawLineManager.lockInput is set while a dialog
 * is up and cleared when it closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization.Formatters.Binary;

public class GameUIHandle : Singleton< GameUIHandle > {

	// Fields
	public GameObject askDialog;
	public GameObject errorDialog;
	public Toggle recButtonState;
	public Toggle magnifier;

	public static string eOnStartMoveButton = "OnStartMoveButton";
	
	// Methods
	void OnEndGame( object arg ) {
		// At game end the truck stops moving right and its sound stops.
		Truck.instance.TruckMove( false, DurectionTruck.right );
		PlayTruckMove( false );
	}

	void Start() {
		EventManager.Subscribe ( GameController.eEndGame, OnEndGame );
	}
	
	void OnDestroy() {
		EventManager.Unsubscribe ( GameController.eEndGame, OnEndGame );
	}

	void PlaySoundButtonClick() {
		if ( null != SoundManager.instance ) {
			SoundManager.PlaySound ( SoundManager.buttonClick );
		}
	}

	void PlayTruckMove( bool isMove ) {
		if ( null != SoundManager.instance ) {
			SoundManager.instance.PlayTruckMove ( isMove );
		}
	}

	public void OnSave() {}

	public void OnRestore() {}

	public void OnCloseAskForAdsLockDialog() {
		GameAnalitics.AdsLockDialogCancel();
		GameController.instance.askForLockAdsDialog.SetActive ( false );
	}

	public void OnBuyLockDialog() {
		GameAnalitics.AdsLockDialogSuccsess();
		GameController.instance.askForLockAdsDialog.SetActive ( false );
		InAppBilling.Instance.OnClickBuy ( 0 );
	}

	public void OnStartMoveButton( int dir ) {
		// Movement is ignored while input is locked, for example during dialogs or after the game
		// ends.
		if ( DrawLineManager.instance.lockInput ) {
			return;
		}
		Truck.instance.TruckMove( true, (DurectionTruck)dir );
		PlayTruckMove ( true );
		// Broadcasts the direction as a boxed int; FingerFlash casts it back to DurectionTruck.
		EventManager.SetEvent ( eOnStartMoveButton, dir );
	}
	
	public void OnStopMoveButton( int dir ) {
		if ( DrawLineManager.instance.lockInput ) {
			return;
		}
		Truck.instance.TruckMove( false, (DurectionTruck)dir );
		PlayTruckMove ( false );
	}

	public void OnButtonRestart() {
		PlaySoundButtonClick ();
		EveryPlayController.instance.StopRecord();
		GameController.instance.Restart();
	}

	public void OnButtonHome() {
		PlaySoundButtonClick();
		GameController.countRestarts = 0;
		EveryPlayController.instance.StopRecord();
		if ( LevelsWorlds.ground == GameController.curWorld ) {
			SceneManager.LoadScene("LevelsScene");
		} else {
			SceneManager.LoadScene("UnderwaterLevelsScene");
		}
	}

	public void OnRate() {
		GameAnalitics.RevewDialogSuccsess();
		Application.OpenURL ( SocialShare.shareURL );
		PlayerData.isRated = true;
		// Rating grants 5 gold stars and marks the player as rated, so the rating dialog is not
		// offered again.
		PlayerData.goldStars += 5;
		GameController.instance.rateDialog.SetActive ( false );
	}

	public void OnCanсelRate() {
		GameAnalitics.RevewDialogCancel();
		GameController.instance.rateDialog.SetActive ( false );
	}

	public void OnButtonNext() {
		int lastLevel;

		lastLevel = GameController.lastLevelGroundWorld;

		if ( GameController.curWorld == LevelsWorlds.underwater ) {
			lastLevel = GameController.lastLevelUnderWater;
		}

		// On the last level the index stays, so Next reloads it: ground level 72 reloads 72.
		if ( GameController.curLevel < lastLevel  ) {
			GameController.curLevel++;
		} 
		// Clearing test mode makes GameController.Start load curLevel in the new scene.
		GameController.isTestMode = false;
		PlaySoundButtonClick();
		if ( LevelsWorlds.ground == GameController.curWorld) {
			SceneManager.LoadScene( "GameLevelScene" );
		} 

		if ( GameController.curWorld == LevelsWorlds.underwater ) {
			SceneManager.LoadScene( "UnderwaterScene" );
		}
	}

	public void OnButtonHelp() {
		PlaySoundButtonClick();
		DrawLineManager.instance.lockInput = true;
		// With ads turned off, help opens at once with no video.
		if ( !PlayerData.isAds ) {
			Debug.Log ( "Ads Locked!" );
			ShowHelp ();
		} else {
			askDialog.SetActive ( true );
		}
    }

	public void OnButtonShare() {
		ShareImage.Share ();
	}


	/// <summary>
	/// UnityAds is preferred; AdMob is the fallback for both the check and the display.
	/// </summary>
	bool IsVideoAdsReady() {
		if ( UnityAds.instance.IsReady() ) {
			return true;
		}

		return adMobAd.instance.IsReady();
	}

	void ShowVideoAds() {
		if ( UnityAds.instance.IsReady() ) {
			UnityAds.instance.ShowRewardedAd();
			return;
		}

		adMobAd.instance.ShowCommonAds ( adsPoint.help );

	}

	void ShowHelp() {
		GameController.instance.ShowHelpDialod ( true );
	}

	public void OnAskDlg( bool isok ) {
		PlaySoundButtonClick();
		askDialog.SetActive ( false );
		if ( isok ) {
			if ( IsVideoAdsReady() ) {
				GameAnalitics.EventTouchHelp ( GameController.curLevel, true );
				ShowVideoAds();
				// ShowHelp is called by name 0.1 seconds later, after the ad has been asked to
				// show.
				Invoke ( "ShowHelp", 0.1f );
			} else {
				GameAnalitics.EventTouchHelp ( GameController.curLevel, false );
				// Input stays locked until OnErrorDlgClose.
				errorDialog.SetActive ( true );
			}
		} else {
			// Declining unlocks the input locked in OnButtonHelp.
			DrawLineManager.instance.lockInput = false;
			GameAnalitics.EventDiscardHelp ( GameController.curLevel );
		}
	}


	public void OnErrorDlgClose() {
		errorDialog.SetActive ( false );
		DrawLineManager.instance.lockInput = false;
	}

	public void OnCloseHelp() {
		PlaySoundButtonClick();
		GameController.instance.ShowHelpDialod ( false );
	}

	void OnDisable() {
		PlayTruckMove ( false );
	}


	public void OnButtonRecord() {
		// Turning the toggle off stops recording and reopens the settings panel with playback
		// enabled.
		if ( recButtonState.isOn ) {
			EveryPlayController.instance.StartRecord ();
		} else {
			EveryPlayController.instance.StopRecord ();

			// Restore settigs panel
			SettingsPanel.instance.EnablePlayButton();
			SettingsPanel.instance.Open();
			GameController.haveRecordedVideo = true;
		}
	}

	public void OnButtonPlay() {
		EveryPlayController.instance.PlayLastRecording ();
	}

	public void OnButtonShow() {
		EveryPlayController.instance.Show ();
	}

	public void OnButtonMagnifier() {
		PlayerData.isMagnifier = magnifier.isOn;
		// Switching the magnifier removes the most recent drawn line.
		DrawLineManager.instance.DestroyLastDraw();
	}

	void Update () {
		if ( Input.GetKeyDown (KeyCode.Escape) ) {
			// Escape closes the lock-ads dialog first, then the rate dialog, and otherwise leaves
			// for the level list.
			if ( GameController.instance.askForLockAdsDialog.activeInHierarchy ) {
				GameController.instance.askForLockAdsDialog.SetActive ( false );
			} else if ( GameController.instance.rateDialog.activeInHierarchy ) {
				GameController.instance.rateDialog.SetActive ( false );
			} else {
				OnButtonHome ();
			}
		}
	}

}
