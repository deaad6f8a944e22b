// Stand-in for the UI kit's widgets that the game's scripts use: MonoBehaviours that hold their
// properties; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public int depth;

	public int width;

	public int height;

	public float alpha
	{
		get { return this.color.a; }
		set { this.color.a = value; }
	}
}

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline
	}

	public string text = string.Empty;

	public Effect effectStyle;

	public int lineWidth;
}

public class UISprite : UIWidget
{
	public string spriteName;

	public float fillAmount = 1f;
}

public class UIScrollBar : MonoBehaviour
{
	public float scrollValue;
}

/// <summary>Checking one box unchecks the other boxes under the same radioButtonRoot.</summary>
public class UICheckbox : MonoBehaviour
{
	public Transform radioButtonRoot;

	private bool isCheckedValue;

	public bool isChecked
	{
		get
		{
			return this.isCheckedValue;
		}
		set
		{
			if (value && this.radioButtonRoot != null)
			{
				foreach (UICheckbox other in this.radioButtonRoot.gameObject.GetComponentsInChildren<UICheckbox>())
				{
					if (other != this && other.radioButtonRoot == this.radioButtonRoot)
					{
						other.isCheckedValue = false;
					}
				}
			}
			this.isCheckedValue = value;
		}
	}
}

/// <summary>Lays its children out in rows of maxPerLine cells (0: one row), cellWidth by cellHeight.</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine;

	public bool repositionNow;

	public float cellWidth = 200f;

	public float cellHeight = 200f;

	public void Reposition()
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			int x = (this.maxPerLine > 0) ? (i % this.maxPerLine) : i;
			int y = (this.maxPerLine > 0) ? (i / this.maxPerLine) : 0;
			base.transform.GetChild(i).localPosition = new Vector3(x * this.cellWidth, -y * this.cellHeight, 0f);
		}
	}
}

/// <summary>Gives a label its text in the current language.</summary>
public class UILocalize : MonoBehaviour
{
	public string key;
}

public static class NGUITools
{
	/// <summary>A copy of the prefab, placed under the parent.</summary>
	public static GameObject AddChild(GameObject _parent, GameObject _prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(_prefab);
		go.transform.SetParent(_parent.transform);
		return go;
	}

	public static T FindInParents<T>(GameObject _go) where T : Component
	{
		for (Transform t = _go.transform; t != null; t = t.parent)
		{
			T c = t.gameObject.GetComponent<T>();
			if (c != null)
			{
				return c;
			}
		}
		return null;
	}

	/// <summary>Sound is the engine's part.</summary>
	public static void PlaySound(AudioClip _clip)
	{
	}

	public static void PlaySound(AudioClip _clip, float _volume, float _pitch)
	{
	}
}

/// <summary>A bar with a value from 0 to 1; setting the value runs onChange with current set to the bar.</summary>
public class UIProgressBar : MonoBehaviour
{
	public static UIProgressBar current;

	public int numberOfSteps;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private float mValue;

	public float value
	{
		get { return this.mValue; }
		set
		{
			this.mValue = value;
			UIProgressBar.current = this;
			EventDelegate.Execute(this.onChange);
			UIProgressBar.current = null;
		}
	}
}

public class UISlider : UIProgressBar
{
	public float sliderValue
	{
		get { return this.value; }
		set { this.value = value; }
	}
}

/// <summary>A list of text lines (the chat); the newest last, at most paragraphHistory kept.</summary>
public class UITextList : MonoBehaviour
{
	public int paragraphHistory = 50;

	public List<string> lines = new List<string>();

	public void Add(string _text)
	{
		this.lines.Add(_text);
		if (this.lines.Count > this.paragraphHistory)
		{
			this.lines.RemoveAt(0);
		}
	}
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

/// <summary>A drop-down list; setting its value (selection) runs onChange with current set to it.</summary>
public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;

	public List<string> items = new List<string>();

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string mSelection;

	public string value
	{
		get { return this.mSelection; }
		set
		{
			this.mSelection = value;
			UIPopupList.current = this;
			EventDelegate.Execute(this.onChange);
			UIPopupList.current = null;
		}
	}

	public string selection
	{
		get { return this.value; }
		set { this.value = value; }
	}
}
