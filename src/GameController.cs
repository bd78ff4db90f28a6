/*
 * Drives a level scene's lifecycle. When the target is reached it shows a three-digit countdown
 * that a drop of the target aborts. It then ends the game: broadcasts eEndGame, takes a
 * screenshot, saves stars, opens further levels, shows the win dialog and may prompt for a rating,
 * ad removal and ads. Level progress lives in PlayerData arrays chosen by curWorld. Static fields
 * carry the level, world and restart count across scene reloads.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization.Formatters.Binary;

public class GameController : Singleton <GameController> {

	// Fields
	public static int curLevel = 99;
	public static int countRestartsForAds = 5;
	/// <summary>
	/// While true, Start does not call LevelLoader.LoadLevel; OnButtonNext in GameUIHandle clears
	/// it.
	/// </summary>
	public static bool isTestMode = true;
	public static int lastLevelGroundWorld = 72;
	public static int lastLevelUnderWater = 36;

	static public LevelsWorlds curWorld;
	public GameObject helpButton;
	public static int countStars;
	public GameObject cargo;
	public GameObject winDialog;
	public Image helpDialog;
	public GameObject rateDialog;
	public GameObject askForLockAdsDialog;
	public static bool haveRecordedVideo;

	private string imageName = "Screenshot.png";
	private string path = string.Empty;
	/// <summary>
	/// Set by OnEndShowDigit and polled by EndTheGame to wait for each digit.
	/// </summary>
	private bool isEndShowDigit = false;
	private bool isDropTarget;
	public bool isSettingsOpen;
	static public int countRestarts;
	/// <summary>
	/// Number of levels OpenLevels aims to keep open once past the first levels.
	/// </summary>
	public int countOpenedLevels = 4;

	public static string eEndGame = "eEndGame";

	// Methods
	public void Restart() {
		// The counter survives the reload because it is static; EndTheGame and the home button
		// reset it.
		countRestarts++;
		GameAnalitics.EventRestart ( GameController.curLevel );
		SceneManager.LoadScene( SceneManager.GetActiveScene().name );
	}

	void OnEndShowDigit( object arg ) {
		isEndShowDigit = true;
	}

	void UpdateLevelsData() {
		if ( LevelsWorlds.ground == curWorld ) {
			// Loads lazily if the arrays have not been read yet this session.
			if ( null == PlayerData.levelsData ) {
				PlayerData.LoadData();
			}
			
			PlayerData.levelsData [ curLevel ].access = LevelAccessType.done;
			// Stars only ever rise: a replay with fewer stars keeps the old best.
			if ( countStars > PlayerData.levelsData [ curLevel ].stars ) {
				PlayerData.levelsData [ curLevel ].stars = countStars; 
			}
			OpenLevels ();
		}
		
		if ( curWorld == LevelsWorlds.underwater ) {
			if ( null == PlayerData.underwaterLevelsData ) {
				PlayerData.LoadData();
			}
			
			PlayerData.underwaterLevelsData [ curLevel ].access = LevelAccessType.done;
			if ( countStars > PlayerData.underwaterLevelsData [ curLevel ].stars  ) {
				PlayerData.underwaterLevelsData [ curLevel ].stars = countStars; 
			}
			OpenLevels ();
		}
	}

	bool LevelForRate() {
		// Only level 9 offers the rating dialog.
		int[] levels = {9};
		foreach ( int l in levels)
			if ( l ==  curLevel )
				return true;
		return false;
	}

	bool LevelForAskLockAds() {
		int[] levels = {9, 23};
		foreach ( int l in levels)
			if ( l ==  curLevel )
				return true;
		return false;
	}


	bool RateDialog() {
		if ( !PlayerData.isRated ) {
			GameAnalitics.RevewDialogShow();
			rateDialog.SetActive ( true );
			return true;
		}
		return false;
	}

	bool AskForLockAds() {
		if ( PlayerData.isAds ) {
			return LevelForAskLockAds();
		}
		return false;
	}

	void ShowAskForLockadsDialog() {
		GameAnalitics.AdsLockDialogShow();
		askForLockAdsDialog.SetActive ( true );
	}

	/// <summary>
	/// Coroutine started by OnTarget. OnTarget stops any earlier run first, so re-reaching the
	/// target restarts the countdown.
	/// </summary>
	IEnumerator EndTheGame() {
		isDropTarget = false;
		countRestarts = 0;
		// Shows digits 1, 2, 3, each waiting for eOnEndShow. A drop of the target during any wait
		// ends the coroutine with no end-of-game work.
		for ( int i = 1; i < 4; i++ ) {
			isEndShowDigit = false;
			EndCounter.instance.ShowDigit ( i );
			while ( false == isEndShowDigit ) {
				if ( isDropTarget ) {
					yield break;
				}
				yield return 0;
			}
		}
		
		GameAnalitics.EventEndLevel ( curLevel );
		EventManager.SetEvent ( eEndGame, null );
		// The screenshot is requested, then one frame passes before ShowScreenshoot so the grab
		// can happen.
		Screenshoot.instance.grab = true;
		DrawLineManager.instance.lockInput = true;
		yield return 0;
		Screenshoot.instance.ShowScreenshoot();
		UpdateLevelsData ();
		winDialog.SetActive ( true );
		WinDialog.instance.ShowStars ( countStars );
		yield return new WaitForSeconds ( 1 );
		
		if ( Everyplay.IsRecording() ) {
			yield return new WaitForSeconds ( 0.5f );
			Everyplay.StopRecording();
		}

		// The rate dialog takes priority. On level 9, if not yet rated, only it appears. If
		// already rated, the lock-ads dialog shows when ads are on. On level 23 only the lock-ads
		// check applies.
		if ( !( LevelForRate() && RateDialog() ) && AskForLockAds() ) {
			ShowAskForLockadsDialog();
		}
		
		yield return new WaitForSeconds ( 0.5f );
		if ( null != adMobAd.instance ) {
			adMobAd.instance.ShowCommonAds ( adsPoint.endLevel );
		}
	}

	/// <summary>
	/// Counts open levels from index 1, so element 0 is never counted.
	/// </summary>
	int GetCountOpenedLevels() {
		int count = 0;
		if ( LevelsWorlds.ground == curWorld ) {
			for ( int i = 1; i < PlayerData.levelsData.Length; i++ ) {
				if ( LevelAccessType.open == PlayerData.levelsData [ i ].access ) {
					count++;
				}
			}
		}
		
		if ( curWorld == LevelsWorlds.underwater ) {
			for ( int i = 1; i < PlayerData.underwaterLevelsData.Length; i++ ) {
				if ( LevelAccessType.open == PlayerData.underwaterLevelsData [ i ].access ) {
					count++;
				}
			}
		}

		return count;
	}

	/// <summary>
	/// Returns the array length when no level is closed, which makes the opening loop in OpenLevels
	/// open nothing.
	/// </summary>
	int GetFirstClosedLevel() {
		int lvl = 1;
		if ( LevelsWorlds.ground == curWorld ) {
			for ( ; lvl < PlayerData.levelsData.Length; lvl ++ ) {
				if ( LevelAccessType.close == PlayerData.levelsData [ lvl ].access ) {
					break;
				}
			}
		}

		if ( curWorld == LevelsWorlds.underwater ) {
			for ( ; lvl < PlayerData.underwaterLevelsData.Length; lvl ++ ) {
				if ( LevelAccessType.close == PlayerData.underwaterLevelsData [ lvl ].access ) {
					break;
				}
			}
		}
		return lvl;
	}

	void OpenLevels() {
		if ( LevelsWorlds.ground == curWorld ) {
			// Ground levels up to 4 open just the next level. Past that, closed levels are opened
			// from the first closed one until countOpenedLevels are open: with 4 wanted, 1 open
			// and level 10 first closed, levels 10 to 12 open.
			if ( curLevel > 4 ) {
				int remainToOpen = countOpenedLevels - GetCountOpenedLevels();
				int firstClosedLevel = GetFirstClosedLevel();

				if ( remainToOpen > 0 ) {
					for ( int i = firstClosedLevel; i < firstClosedLevel + remainToOpen; i++ ) {
						if ( i < PlayerData.levelsData.Length ) {
							PlayerData.levelsData [ i ].access = LevelAccessType.open;
						}
					}
				}
				
			} else {
				// Relies on the array having an entry after curLevel.
				if ( LevelAccessType.close == PlayerData.levelsData [ curLevel + 1 ].access ) {
					PlayerData.levelsData [ curLevel + 1 ].access = LevelAccessType.open;
				}
			}
		}
		
		// Underwater uses the same scheme, with sequential opening only after level 1.
		if ( curWorld == LevelsWorlds.underwater ) {
			if ( curLevel > 1 ) {
				int remainToOpen = countOpenedLevels - GetCountOpenedLevels();
				int firstClosedLevel = GetFirstClosedLevel();
				
				if ( remainToOpen > 0 ) {
					for ( int i = firstClosedLevel; i < firstClosedLevel + remainToOpen; i++ ) {
						if ( i < PlayerData.underwaterLevelsData.Length ) {
							PlayerData.underwaterLevelsData [ i ].access = LevelAccessType.open;
						}
					}
				}
			} else {
				if ( LevelAccessType.close == PlayerData.underwaterLevelsData [ curLevel + 1 ].access ) {
					PlayerData.underwaterLevelsData [ curLevel + 1 ].access = LevelAccessType.open;
				}
			}
		}

	}

	void OnTarget( object arg ) {
		StopAllCoroutines();
		StartCoroutine ( EndTheGame () );
	}

	void OnDropTarget( object arg ) {
		isDropTarget = true;
	}

	// MonoBehaviour methods

	void Awake() {
		// Runs before any Start in the scene subscribes, so handlers are registered after the
		// clear.
		EventManager.Clear ();
	}

	public void ShowHelpDialod( bool show ) {
		// Ignored while a line is being drawn, so neither the dialog nor the input lock changes
		// mid-stroke.
		if ( !DrawLineManager.instance.inDraw ) {
			helpDialog.gameObject.SetActive ( show );
			DrawLineManager.instance.lockInput = show;
		}
	}

	void Start () {
		EventManager.Subscribe ( TargetPosition.eOnTarget, OnTarget );
		EventManager.Subscribe ( TargetPosition.eOnDropTarget, OnDropTarget );
		EventManager.Subscribe ( EndCounter.eOnEndShow, OnEndShowDigit );

		GameUIHandle.instance.magnifier.isOn = PlayerData.isMagnifier;

		// In test mode the level already in the scene is played as is.
		if ( !isTestMode ) {
			LevelLoader.LoadLevel ( curLevel, curWorld );
		}
	}
}
