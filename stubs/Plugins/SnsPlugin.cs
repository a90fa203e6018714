// Stands in for the SNS sharing plug-in (SnsPlugin): the text handed to LINE or Twitter is recorded.
using System.Collections.Generic;

public static class SnsPlugin
{
	public static readonly List<string> posted = new List<string>();

	public static void openLine(string text) { posted.Add("line " + text); }

	public static void openTwitter(string text) { posted.Add("twitter " + text); }
}
