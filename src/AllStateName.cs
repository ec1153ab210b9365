using System.Collections.Generic;

public class AllStateName
{
	public static List<string> DownloadSceneName = new List<string>();
	public static List<string> DownloadSceneURL = new List<string>();
	public static List<string> isLoadingURLName = new List<string>();
	public static List<string> LeveGround = new List<string>();
	public static bool isDoPressBackButton;
}
