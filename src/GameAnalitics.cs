/*
 * Static helpers that send named Unity Analytics custom events for dialogs, purchases, ads, help
 * and level results. Level numbers pass through World2Level first, so one level field serves both
 * worlds.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class GameAnalitics : MonoBehaviour {
	
	// Methods
	static int World2Level( int level ) {
		// Offsets underwater levels by 1000: level 5 is sent as 1005 underwater and as 5 in the
		// ground world.
		if ( GameController.curWorld == LevelsWorlds.underwater ) {
			return level + 1000;
		}
		return level;
	}


	// Review dialog
	public static void RevewDialogShow() {
		// Events without parameters still pass an empty dictionary.
		Analytics.CustomEvent ( "RevewDialogShow", new Dictionary<string, object>() );
	}

	public static void RevewDialogCancel() {
		Analytics.CustomEvent ( "RevewDialogCancel", new Dictionary<string, object>() );
	}

	public static void RevewDialogSuccsess() {
		Analytics.CustomEvent ( "RevewDialogSuccsess", new Dictionary<string, object>() );
	}

	// Ads lock dialog
	public static void AdsLockDialogShow() {
		Analytics.CustomEvent ( "AdsLockDialogShow", new Dictionary<string, object>() );
	}

	public static void AdsLockDialogCancel() {
		Analytics.CustomEvent ( "AdsLockDialogCancel", new Dictionary<string, object>() );
	}

	public static void AdsLockDialogSuccsess() {
		Analytics.CustomEvent ( "AdsLockDialogSuccsess", new Dictionary<string, object>() );
	}


	// Selling purchase
	public static void OnClickBuy( int id ) {
		// The id here is an int, while OnBillingError sends a string id.
		Analytics.CustomEvent ( "OnClickBuy", new Dictionary<string, object>
			{
				{ "id", id },
			});
	}

	public static void OnBillingError( string id, int errorCode ) {
		Analytics.CustomEvent ( "OnBillingError", new Dictionary<string, object>
			{
				{ "id", id },
				{ "errorCode", errorCode },
			});
	}

	public static void EventEndLevel( int level ) {
		level = World2Level (level);
		Analytics.CustomEvent ( "EndLevel", new Dictionary<string, object>
			{
				{ "level", level },
			});
	}

	public static void SucsesAdsShow( float time, adsPoint point, int countAdsPerSession ) {
		int curLevelData = World2Level (GameController.curLevel);
		// time is truncated to an int and the adsPoint enum is sent as its integer value. The
		// level is read from GameController.curLevel rather than passed in.
		Analytics.CustomEvent ( "SucsesAdsShow", new Dictionary<string, object>
			{
				{ "time", (int)time },
				{ "count", countAdsPerSession },
				{ "level", curLevelData },
				{ "point", (int)point },
			});
	}

	/// <summary>
	/// Same payload as SucsesAdsShow under a different event name.
	/// </summary>
	public static void LockAdsByTime( float time, adsPoint point, int countAdsPerSession ) {
		int curLevelData = World2Level (GameController.curLevel);
		Analytics.CustomEvent ( "LockAdsByTime", new Dictionary<string, object>
			{
				{ "time", (int)time },
				{ "count", countAdsPerSession },
				{ "level", curLevelData },
				{ "point", (int)point },
			});
	}

	public static void EventRestart( int level ) {
		level = World2Level (level);
		Analytics.CustomEvent ( "RestartLevel", new Dictionary<string, object>
			{
				{ "level", level },
			});
	}

	public static void EventTouchHelp( int level, bool isConnected ) {
		level = World2Level (level);
		Analytics.CustomEvent ( "EventTouchHelp", new Dictionary<string, object>
			{
				{ "level", level },
				{ "isConnected", isConnected },
			});
	}

	public static void EventDiscardHelp( int level ) {
		level = World2Level (level);
		Analytics.CustomEvent ( "EventDiscardHelp", new Dictionary<string, object>
			{
				{ "level", level },
			});
	}

	public static void OnRestore() {
		Analytics.CustomEvent ( "OnRestore", new Dictionary<string, object>() );
	}

	public static void EventBilling( string product ) {
		// Sums stars per world from PlayerData, so the billing event records the player's progress
		// at the time of purchase.
		int starsC = PlayerData.StarsCount ( PlayerData.levelsData );
		int starsW = PlayerData.StarsCount ( PlayerData.underwaterLevelsData );

		Analytics.CustomEvent ("EventBilling", new Dictionary<string, object>
			{
				{ "product", product },
				{ "ground_stars", starsC },
				{ "water_stars", starsW },
			});
	}
}
