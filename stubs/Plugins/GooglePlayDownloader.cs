// Stands in for the Google Play expansion-file (OBB) plug-in (GooglePlayDownloader): not on Android, so no expansion storage and no OBB files.
public static class GooglePlayDownloader
{
	public static bool RunningOnAndroid() { return false; }

	public static string GetExpansionFilePath() { return null; }

	public static string GetMainOBBPath(string expansionFilePath) { return null; }

	public static string GetPatchOBBPath(string expansionFilePath) { return null; }
}
