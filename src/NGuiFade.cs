/*
 * Fades a widget to zero alpha and then deactivates its object; OnEnable restores the color
 * captured in Awake.
 */
using UnityEngine;


public class NGuiFade : MonoBehaviour
{
	public UIWidget Widget;

	public float FadeTime = 1f;

	private Color toFade;


	protected void Awake()
	{
		toFade = Widget.color;
	}


	protected void OnEnable()
	{
		Widget.color = toFade;
	}


	protected void Update()
	{
		// Lerp clamps FadeTime to 0..1, so at 1 alpha drops 0.01 per frame and at 0.5 it drops
		// 0.005.
		Widget.color = new Color(Widget.color.r, Widget.color.g, Widget.color.b, Mathf.Lerp(Widget.color.a, Widget.color.a - 0.01f, FadeTime));
		if (Widget.color.a <= 0f)
		{
			gameObject.SetActive(false);
		}
	}

}
