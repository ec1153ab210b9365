using UnityEngine;

public class SwipeInvoke : MonoBehaviour {
}
