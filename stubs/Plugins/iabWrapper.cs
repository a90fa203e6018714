// Stands in for the Google Play in-app billing plug-in (iabWrapper): a purchase answers "not paid" unless a test called SetNextPurchasePaid.
using System.Collections.Generic;
using UnityEngine;

public static class iabWrapper
{
	public delegate void cbFunc(object[] ret);

	public static readonly List<string> requested = new List<string>();  // skus asked for
	static readonly List<string> owned = new List<string>();             // paid, not yet consumed
	static bool nextPaid;
	static int orders;
	static Receiver receiver;

	// The object the native side answers through: queued answers reach the callbacks in its Update, on a later frame.
	class Receiver : MonoBehaviour
	{
		public readonly List<KeyValuePair<cbFunc, object[]>> queue = new List<KeyValuePair<cbFunc, object[]>>();

		void Update()
		{
			KeyValuePair<cbFunc, object[]>[] due = queue.ToArray();
			queue.Clear();
			foreach (KeyValuePair<cbFunc, object[]> answer in due) answer.Key(answer.Value);
		}
	}

	// Test hook: the next purchase is paid.
	public static void SetNextPurchasePaid() { nextPaid = true; }

	public static void init(cbFunc cb) { Answer(cb, true); }

	public static void buyHistory(cbFunc cb) { Answer(cb, true, owned.ToArray()); }

	public static void purchase(string sku, cbFunc cb)
	{
		requested.Add(sku);
		if (!nextPaid)
		{
			Answer(cb, false);
			return;
		}
		nextPaid = false;
		orders++;
		string data = "{'orderId':'" + orders + "','productId':'" + sku + "','purchaseState':0,'purchaseToken':'" + sku + "." + orders + "'}";
		owned.Add(data);
		Answer(cb, true, data, string.Empty);
	}

	public static void consume_inapp(string purchaseData, string signature, cbFunc cb)
	{
		Answer(cb, owned.Remove(purchaseData));
	}

	public static void dispose()
	{
		if (receiver != null) Object.Destroy(receiver.gameObject);
		receiver = null;
	}

	static void Answer(cbFunc cb, params object[] ret)
	{
		if (receiver == null)
		{
			GameObject go = new GameObject("IabWrapper");
			Object.DontDestroyOnLoad(go);
			receiver = go.AddComponent<Receiver>();
		}
		receiver.queue.Add(new KeyValuePair<cbFunc, object[]>(cb, ret));
	}
}
