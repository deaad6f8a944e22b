// Stand-in for the UI kit's input and panel classes: UICamera (what the pointer is over), UIRoot,
// UIPanel and UIButtonSound, holding their properties. The host sends the pointer's events (UICamera.Notify).
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static int currentTouchID = -1;

	public static GameObject hoveredObject;

	/// <summary>Sends the event to the object, as the pointer over it would (OnPress, OnClick, OnHover).</summary>
	public static void Notify(GameObject _go, string _funcName, object _obj)
	{
		if (_go != null)
		{
			_go.SendMessage(_funcName, _obj, SendMessageOptions.DontRequireReceiver);
		}
	}
}

public class UIRoot : MonoBehaviour
{
	public float pixelSizeAdjustment = 1f;
}

public class UIPanel : MonoBehaviour
{
	public int depth;

	public int sortingOrder;
}

public class UIButtonSound : MonoBehaviour
{
	public AudioClip audioClip;

	public float volume = 1f;

	public float pitch = 1f;
}
