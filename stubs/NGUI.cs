// Stand-in for the NGUI widget kit: the widgets, button, slider and tween that src/ uses, holding
// their values. Nothing is drawn; the host calls UIButton.Click for a tap.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
	float mFill = 1f;
	public float fillAmount { get { return mFill; } set { mFill = Math.Clamp(value, 0f, 1f); } }
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Math.Clamp(value, 0f, 1f); } }
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public Action onClick;

	/// <summary>A tap: a disabled button ignores it.</summary>
	public void Click() { if (isEnabled && onClick != null) onClick(); }
}

public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
	public void PlayForward() { transform.localPosition = to; }
	public void PlayReverse() { transform.localPosition = from; }
}

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state) { go.SetActive(state); }
}
