/*
 * Runs one SQLite statement at a time on a background thread and lets the caller poll for the
 * outcome. Each entry point stores the query, sets isThread, aborts any thread still alive and
 * starts a worker. The worker opens its own database connection, runs the query and clears
 * isThread when it finishes. The caller waits for isThread to be false and then reads ErrorFlg,
 * errLog and, for loads, datatable, which the worker thread writes.
 */
using System.Threading;
using UnityEngine;
public class ThreadDB
{
	Thread thread;
	int dueTime;
	public bool isThread;
	public string Query;
	public DataTable datatable;
	public bool ErrorFlg;
	public string errLog;

	/// <summary>
	/// timeOutTime is in milliseconds and is used only when a call asks for a timeout.
	/// </summary>
	public ThreadDB (int timeOutTime = 1000) {
		dueTime = timeOutTime;
	}

	public void writeThread (bool useTimeOut = false, string query = "")
	{
		Query = query;
		isThread = true;
		ErrorFlg = false;

		if (thread != null && thread.IsAlive) {
			Debug.LogWarning ("AliveThread");
			thread.Abort ();
		}

		if (!useTimeOut) {
			thread = new Thread (new ThreadStart (threadWrite));
			thread.Start ();
		} else {
			Thread t = new Thread (new ThreadStart (threadWrite));
			thread = t;
			// With a timeout, the thread is started from a thread-pool work item, and a one-shot
			// Timer fires after dueTime milliseconds; Timeout.Infinite as the period means it
			// never repeats.
			ThreadPool.QueueUserWorkItem (o => {
				t.Start ();
			});

			new Timer (o => {
				// Checking thread == t stops a stale timer from aborting a newer query started
				// after this one.
				if (thread == t)
					timeOut ();
			}, null, dueTime, Timeout.Infinite);
		}
	}

	public void writeThreadNonQuery (bool useTimeOut = false, string query = "")
	{
		Query = query;
		isThread = true;
		ErrorFlg = false;
		
		if (thread != null && thread.IsAlive) {
			Debug.LogWarning ("AliveThread");
			thread.Abort ();
		}
		
		if (!useTimeOut) {
			thread = new Thread (new ThreadStart (threadWriteNonQuery));
			thread.Start ();
		} else {
			Thread t = new Thread (new ThreadStart (threadWriteNonQuery));
			thread = t;
			ThreadPool.QueueUserWorkItem (o => {
				t.Start ();
			});
			
			new Timer (o => {
				if (thread == t)
					timeOut ();
			}, null, dueTime, Timeout.Infinite);
		}
	}

	public void loadThread (bool useTimeOut = false, string query = "")
	{
		Query = query;
		Debug.Log (query);
		// ErrorFlg is reset on each call, but errLog and datatable are not, so after a failed or
		// timed-out load they still hold earlier values.
		ErrorFlg = false;
		if (thread != null && thread.IsAlive) {
			Debug.LogWarning ("AliveThread");
			thread.Abort ();
		}

		isThread = true;
		
		if (!useTimeOut) {
			thread = new Thread (new ThreadStart (threadLoad));
			thread.Start ();
		} else {
			Thread t = new Thread (new ThreadStart (threadLoad));
			thread = t;
			ThreadPool.QueueUserWorkItem (o => {
				t.Start ();
			});

			new Timer (o => {
				if (thread == t)
					timeOut ();
			}, null, dueTime, Timeout.Infinite);
		}
	}

	public void threadStop ()
	{
		if (thread != null && thread.IsAlive) {		
			thread.Abort ();
		}		
	}

	/// <summary>
	/// Runs the statement through ExecuteQuery and discards any result.
	/// </summary>
	void threadWrite ()
	{
		SqliteDatabaseThread db = new SqliteDatabaseThread ("girls.db", false);
		try {
			db.ExecuteQuery (Query);
		} catch( SqliteException ex ) {
			Debug.LogWarning(ex.ToString());
			ErrorFlg = true;
			errLog = ex.ToString();
		}
		isThread = false;
	}

	void threadWriteNonQuery ()
	{
		SqliteDatabaseThread db = new SqliteDatabaseThread ("girls.db", false);
		try {
			db.ExecuteNonQuery (Query);
		} catch( SqliteException ex ) {
			Debug.LogWarning(ex.ToString());
			ErrorFlg = true;
			errLog = ex.ToString();
		}
		isThread = false;
	}

	void threadLoad ()
	{
		SqliteDatabaseThread db = new SqliteDatabaseThread ("girls.db", false);
		try {
			datatable = db.ExecuteQuery (Query);
		} catch( SqliteException ex ) {
			Debug.LogWarning(ex.ToString());
			ErrorFlg = true;
			errLog = ex.ToString();
		}
		isThread = false;
	}

	void timeOut ()
	{
		string timeoutLog = "time out? => ";
		if (thread != null && thread.IsAlive) {		
			timeoutLog += "Yes.";
			thread.Abort ();
			// A timed-out call is reported as an error with isThread false, so a poller stops
			// waiting; errLog is left unchanged.
			ErrorFlg = true;
			isThread = false;
		} else {
			timeoutLog += "No.";
		}
		Debug.LogWarning (timeoutLog);
	}
}
