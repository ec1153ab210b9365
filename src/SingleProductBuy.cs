using UnityEngine;

public class SingleProductBuy : MonoBehaviour {

	public string ShareURL;
	public string BuyURL;
}
