// Stand-in for NGUI: the widgets that the scripts read and write, as components holding their values.
// A host clicks a button by calling the method that the inspector wires to it, or by sending OnClick.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

public class UISlider : UIProgressBar { }

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}
