using UnityEngine;

public class WelcomeScene : MonoBehaviour {

	public static bool IsNeedEnterTuiJian;
}
