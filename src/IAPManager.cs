using UnityEngine;

/// <summary>
/// Scene-wide purchase entry point, reached through the static instance set in Awake; hands each
/// product id to the billing plug-in.
/// </summary>
public class IAPManager : MonoBehaviour
{
	public static IAPManager instance;

	void Awake()
	{
		instance = this;
	}

	public void PurchaseProduct(string productId)
	{
		GoogleIAB.purchaseProduct(productId);
	}
}
