// Stand-in for the store's licence service (not rebuilt here): it always refuses, so the game runs
// as the trial.
public class LicenceService
{
	public static bool isFullGame()
	{
		return false;
	}
}
