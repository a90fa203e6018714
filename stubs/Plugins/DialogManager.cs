// Stands in for the native dialog plug-in (DialogManager): dialogs are recorded.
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
}
