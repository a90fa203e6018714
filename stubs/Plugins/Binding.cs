// Stands in for the Android app-info plug-in (Binding): the installed app's version name.
using UnityEngine;

public class Binding
{
	// The version name of the installed build.
	public static string versionName = "1.0.0";

	public string GetVersionName(GameObject caller)
	{
		return versionName;
	}
}
