/// <summary>
/// Game-wide switches, and the licence state that the trial's checks read.
/// </summary>
public class Globals
{
	public static bool GamePaused = false;
	public static bool enablePauseMenu = true;
	public static bool enableAdverts = true;

	// The game counts as the trial until the licence service says it is the full game.
	public static bool trialVersion = true;
	public static string licenceStatus = "Trial Version";

	public static void checkLicenseState()
	{
		trialVersion = !LicenceService.isFullGame();
		licenceStatus = trialVersion ? "Trial Version" : "Full Version";
	}
}
