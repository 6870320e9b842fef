/*
 * Buys a pack of totalBalls special balls through the store plugin and, on success, adds them to
 * the count kept in PlayerPrefs under ballName.
 */
using UnityEngine;

public class IAPBall : MonoBehaviour {
	public string ballName;
	public int totalBalls;
	private string myBallName;

	void OnEnable () {
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
	}

	void OnDisable () {
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
	}

	void OnMouseDown() {
		PlaySound();
		PurchaseBalls();
	}

	private void PlaySound() {
		if(PlayerPrefs.GetInt("Sound") == 1) {
			AudioManager.instance.purchase.Play();
		}
	}

	private void PurchaseBalls() {
		// For example, ballName "LightBall" and totalBalls 5 give GameName + ".lightballsx5".
		myBallName = GameManager.instance.GameName+"."+ballName.ToLower()+"sx"+totalBalls.ToString();
		IAPManager.instance.PurchaseProduct(myBallName);
	}

	private void purchaseSucceededEvent( GooglePurchase purchase ) {
		// Every enabled instance receives every purchase, so only the one whose last requested id
		// matches credits the balls.
		if(purchase.productId == myBallName) {
			int count = PlayerPrefs.GetInt(ballName);
			count += totalBalls;
			PlayerPrefs.SetInt(ballName,count);
		}
	}

	private void purchaseFailedEvent( string error, int response ) {
		Debug.Log( "purchaseFailedEvent: " + error + ", response: " + response );
	}
}
