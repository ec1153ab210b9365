// Stand-in for ShareSDK (cn.sharesdk.unity3d). No sharing service is rebuilt: showShareMenu says in
// the log what it was given and answers the handler with Success, echoing the content.
using System.Collections;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
	public enum ContentType { Auto = 0, Text = 1, Image = 2, News = 3 }

	public enum ResponseState { Begin = 0, Success = 1, Fail = 2, Cancel = 3 }

	public enum PlatformType { Any = 99 }

	public enum MenuArrowDirection { Up, Down, Left, Right, Any }

	public delegate void ShareResultEvent (ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

	public static class ShareSDK
	{
		public static void open (string appKey) => Debug.Log("ShareSDK.open " + appKey);

		public static void setCallbackObjectName (string objectName) { }

		public static void showShareMenu (PlatformType[] platforms, Hashtable content, int x, int y, MenuArrowDirection direction, ShareResultEvent resultHandler)
		{
			Debug.Log("ShareSDK.showShareMenu " + MiniJSON.jsonEncode(content));
			resultHandler(ResponseState.Success, platforms != null && platforms.Length > 0 ? platforms[0] : PlatformType.Any, content, null, true);
		}
	}

	public static class MiniJSON
	{
		public static string jsonEncode (object json) => LitJson.JsonMapper.ToJson(json);
	}
}
