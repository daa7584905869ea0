// Stand-in for NGUI, the UI plug-in, which cannot be had here: the widgets hold what the scripts
// read and write, with no drawing. NGUI keeps its classes in the global namespace.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f);
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget
{
}

public class UISprite : UIWidget
{
}

public class UIPanel : MonoBehaviour
{
}

public class UIButton : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIColorPicker : MonoBehaviour
{
	public Color value = new Color(1f, 1f, 1f);
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}
