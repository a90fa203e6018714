using UnityEngine;

/// <summary>
/// 課金・リストア用のクラス。
/// </summary>
public class purchaseController : MonoBehaviour {
	// 処理終了後のステータス
	public enum resultState {
		// 購入成功
		purchaseSuccessState = 0,
		// 購入失敗
		purchaseFaildState = 1,
		// 購入キャンセル
		purchaseCancelState = 2,
		// リストア成功
		restoreSuccessState = 3,
		// リストア失敗
		restoreFaildState = 4,
		// エラーメッセージ
		errMessageState = 5,
	};
	
	
	// コールバック用のオブジェクト
	public GameObject callbackObj ;
	
	
	void init(){
	}
	
	/// <summary>
	/// コールバックオブジェクトを設定する。
	/// </summary>
	void setCallbackObj(GameObject obj){
		callbackObj = obj;
	}
	
	/// <summary>
	/// アプリが中断・再開されたときにコールされるメソッド。
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if(pauseStatus){
			Debug.Log("applicationWillResignActive or onPause");
		}else{
			Debug.Log("applicationDidBecomeActive or onResume");
		}
	}
	
	/// <summary>
	/// 課金処理のコールバック用メソッド
	/// </summary>
	/// <param name='resultState'>
	/// Result state.
	/// 0：課金成功
	/// 1：課金失敗
	/// 2：課金中断
	/// 5：エラー
	/// </param>
	/// <param name='receipt'>
	/// レシート情報。
	/// </param>
	/// <param name='productId'>
	/// Product identifier.
	/// 商品ID
	/// </param>
	public void OnCallBackPurchase(int resultState, string receipt, string productId, string message) {
		// The start flag is cleared before the switch, so every result code, known or not, ends
		// the pending purchase.
		PlayerPrefs.SetInt("ItemBuyStartFlg", 0);
		
		Debug.Log("OnCallBackPurchase resultState = "+resultState);
		
		// The raw int is compared against resultState values. Restore codes 3 and 4, and any
		// unknown code, only clear the flag and log.
		switch (resultState) {
		case (int) purchaseController.resultState.purchaseSuccessState:
			// 成功した場合
			PurchasesCtr.Instance.MessageLog(receipt,"SUCCSESS");
			
			// On success the product id goes to setItemType, and OnCompletePurchases is not called
			// here.
			PurchasesCtr.Instance.setItemType(productId);
			break;
		case (int) purchaseController.resultState.purchaseFaildState:
			// 失敗した場合
			PurchasesCtr.Instance.MessageLog(receipt, "Faild/"+message+" productId/"+productId);
			// Failure, cancel and error all report "Miss". Only the logged text tells them apart.
			PurchasesCtr.Instance.OnCompletePurchases("Miss");
			break;
		case (int) purchaseController.resultState.purchaseCancelState:
			// キャンセルした場合
			PurchasesCtr.Instance.MessageLog(receipt, "Cancel"+message+" productId/"+productId);
			PurchasesCtr.Instance.OnCompletePurchases("Miss");
			break;
			
		case (int) purchaseController.resultState.errMessageState:
			// エラーメッセージが残った場合
			PurchasesCtr.Instance.MessageLog(receipt,"error"+message+" productId/"+productId);
			PurchasesCtr.Instance.OnCompletePurchases("Miss");
			break;
		}
	}
	
	
}
