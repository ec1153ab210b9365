using UnityEngine;

public class GyroController : MonoBehaviour {
}
