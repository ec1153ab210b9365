using UnityEngine;
using LitJson;

/// <summary>
/// The static LockMetadataStr carries metadata from the scan scene into the scenes that follow.
/// </summary>
public class LockController : MonoBehaviour {

	public static string LockMetadataStr; //锁的元数据	

	private string mBuyURL;  		//购买网站

	public int id;//参数未使用

	
}
