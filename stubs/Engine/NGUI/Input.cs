// Stand-in for the UI kit's input and panel classes: UICamera (what the pointer is over), UIRoot,
// UIPanel and UIButtonSound, holding their properties.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static int currentTouchID = -1;

	public static GameObject hoveredObject;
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
