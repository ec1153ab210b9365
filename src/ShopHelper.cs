/*
 * Button handler that logs and opens the shop plugin, passing this object's name.
 */
using UnityEngine;

public class ShopHelper : MonoBehaviour {

	public void OpenRecommand()
	{

		Debug.Log ("ShopHelper OpenRecommand");
		ShopPlugin.getShopPlugin ().Open (this.gameObject.name);
	}
}
