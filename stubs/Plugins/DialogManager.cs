// Stands in for the native dialog plug-in (DialogManager): dialogs are recorded; the host answers them with DialogManager.Answer.
using System;
using System.Collections.Generic;

public class DialogManager
{
	public class Dialog
	{
		public int id;
		public string title, message, decideLabel, cancelLabel, closeLabel;
		public bool select;
		public Action<bool> callback;
	}

	static DialogManager instance;
	public static DialogManager Instance { get { return instance ?? (instance = new DialogManager()); } }

	// Dialogs on screen, the newest last.
	public readonly List<Dialog> open = new List<Dialog>();
	string decide = "OK", cancel = "Cancel", close = "Close";
	int lastId;

	public void SetLabel(string decide, string cancel, string close)
	{
		this.decide = decide;
		this.cancel = cancel;
		this.close = close;
	}

	public int ShowSubmitDialog(string message, Action<bool> callback) { return Show(string.Empty, message, false, callback); }

	public int ShowSubmitDialog(string title, string message, Action<bool> callback) { return Show(title, message, false, callback); }

	public int ShowSelectDialog(string title, string message, Action<bool> callback) { return Show(title, message, true, callback); }

	int Show(string title, string message, bool select, Action<bool> callback)
	{
		open.Add(new Dialog { id = ++lastId, title = title, message = message, select = select, callback = callback,
			decideLabel = decide, cancelLabel = cancel, closeLabel = close });
		return lastId;
	}

	// The user presses the decide (true) or cancel (false) button of the newest dialog; false if none is open.
	public static bool Answer(bool decide)
	{
		List<Dialog> open = Instance.open;
		if (open.Count == 0) return false;
		Dialog d = open[open.Count - 1];
		open.RemoveAt(open.Count - 1);
		if (d.callback != null) d.callback(decide);
		return true;
	}
}
