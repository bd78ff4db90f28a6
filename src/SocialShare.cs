/*
 * The game's store page, opened by the rate dialog.
 */
public static class SocialShare {

	public static string shareURL = "market://details?id=com.studio.example.game";
}
