/*
 * Single-selection list built on an NGUI grid. SetContent rebuilds one checkbox row per
 * NGuiListItem under GridPanel/UIGrid, and a shared radio root keeps at most one row checked.
 * Selection is held both as SelectedListIndex and SelectedListEntry, which doSelect and
 * UnSelectAll keep in step. Row clicks reach InternalOnClicked through the NGuiListEventReceiver
 * added to each row; it notifies an optional receiver by SendMessage and then calls the virtual
 * OnSelected hook. Awake must run before SetContent, because it resolves the grid.
 */
using System;

using UnityEngine;


public class NGuiList : MonoBehaviour
{


	public GameObject OnSelectedEventReceiver;

	public string OnSelectedEventReceiverMethodName;

	public Transform prefabListItem;

	public Transform ScrollBar;

	public bool bShadowed;


	private GameObject goListItems;

	private GameObject goList;

	private UIGrid uiGrid;

	private UIScrollBar ScrollBarComponent;


	public int SelectedListIndex = -1;

	public string SelectedListEntry;

	protected NGuiListItem[] content;

	protected bool IsLocalized;


	protected virtual void Awake()
	{
		goListItems = transform.Find("GridPanel").gameObject;
		if (ScrollBar)
		{
			ScrollBarComponent = ScrollBar.GetComponent<UIScrollBar>();
		}

		goList = goListItems.transform.Find("UIGrid").gameObject;
		uiGrid = goList.GetComponent<UIGrid>();
		// maxPerLine 0 lets UIGrid place all rows in one line with no wrapping.
		uiGrid.maxPerLine = 0;
	}


	public NGuiListItem[] GetContent()
	{
		return content;
	}


	public void SetContent(NGuiListItem[] _content, bool _resetScrollbar)
	{
		SelectedListIndex = -1;
		content = _content;

		//remove current items
		for (int i = goList.transform.childCount - 1; i >= 0; i--)
		{
			Transform child = goList.transform.GetChild(i);
			// Destroy is deferred to the end of the frame, so the child is detached first to drop
			// it from childCount and from the Reposition below.
			child.parent = null;
			UnityEngine.Object.Destroy(child.gameObject);
		}

		//add items
		for (int j = 0; j < _content.Length; j++)
		{
			NGuiListItem info = content[j];

			GameObject go = NGUITools.AddChild(goList, prefabListItem.gameObject);
			// The collider spans one cell starting at the row's origin; for example, a 200-wide
			// cell gets a box 200 wide centered at x 100.
			go.GetComponent<BoxCollider>().center = new Vector3(uiGrid.cellWidth / 2f, 0f, 0f);
			go.GetComponent<BoxCollider>().size = new Vector3(uiGrid.cellWidth, uiGrid.cellHeight, 0f);

			UICheckbox cb = go.GetComponent<UICheckbox>();
			// All rows share goListItems as radio root, so checking one row unchecks the others.
			cb.radioButtonRoot = goListItems.transform;
			cb.gameObject.AddComponent<NGuiListEventReceiver>();

			//maybe configure label
			for (int k = 0; k < go.transform.childCount; k++)
			{
				Transform child = go.transform.GetChild(k);
				if (child.name.Equals("Checkmark") || child.name.Equals("Background"))
				{
					UISprite sprite = child.GetComponent<UISprite>();
					// Sprites at depth 0 and labels at depth 1 keep the text drawn above the row
					// graphics.
					sprite.depth = 0;
				}

				UILabel l = child.GetComponent<UILabel>();
				if (l != null)
				{
					l.text = info.text;
					l.color = info.color;
					l.depth = 1;
					l.effectStyle = (bShadowed ? UILabel.Effect.Outline : UILabel.Effect.None);
					info.uiLabel = l;

					// UILabel gets initialized at Awake. The UILocalize script therefore needs to be added at runtime after all labels are defined.
					if (IsLocalized)
					{
						child.gameObject.AddComponent<UILocalize>();
					}
				}
			}

			//configure list data
			if (_content[j].text.Equals(SelectedListEntry))
			{
				cb.isChecked = true;
				SelectedListIndex = j;
			}
			else
			{
				cb.isChecked = false;
			}

			NGuiListEventReceiver receiver = cb.gameObject.GetComponent<NGuiListEventReceiver>();
			receiver.parentList = this;
			receiver.itemIdx = j;
			receiver.text = info.text;
		}

		uiGrid.Reposition();

		if (SelectedListIndex == -1)
		{
			SelectedListEntry = null;
		}

		if (ScrollBarComponent && _resetScrollbar)
		{
			ScrollBarComponent.scrollValue = 0;
		}
	}


	public void SetContent(NGuiListItem[] _content)
	{
		SetContent(_content, true);
	}


	public virtual bool Select(string _entryName)
	{
		UnSelectAll();
		// Only the first entry whose text matches is selected.
		for (int i = 0; i < content.Length; i++)
		{
			if (content[i].text.Equals(_entryName))
			{
				Select(i);
				return true;
			}
		}
		return false;
	}


	public void UnSelectAll()
	{
		SelectedListIndex = -1;
		SelectedListEntry = null;
		for (int i = 0; i < goList.transform.childCount; i++)
		{
			Transform child = goList.transform.GetChild(i);
			child.GetComponent<UICheckbox>().isChecked = false;
		}
	}


	public void Select(int _idx)
	{
		doSelect(_idx, true);
	}

	public void doSelect(int _idx, bool _bAdjustScrollbar)
	{
		// Indexes out of range, including -1, change nothing.
		if (_idx >= 0 && _idx < goList.transform.childCount)
		{
			Transform child = goList.transform.GetChild(_idx);
			UICheckbox cb = child.GetComponent<UICheckbox>();
			if (cb)
			{
				cb.isChecked = true;
			}

			if (_bAdjustScrollbar && ScrollBarComponent)
			{
				// Scroll position is the row's share of the list; for example, row 5 of 20 gives
				// 0.25.
				ScrollBarComponent.scrollValue = (float)_idx / content.Length;
			}

			SelectedListEntry = content[_idx].text;
			SelectedListIndex = _idx;
		}
	}


	public void InternalOnClicked(int _idx, string _text)
	{
		// Clicked rows are selected without moving the scrollbar.
		doSelect(_idx, false);

		if (OnSelectedEventReceiver)
		{
			// Without a method name the receiver gets OnListSelected. Either way, a missing
			// handler is not an error.
			if (OnSelectedEventReceiverMethodName != null)
			{
				OnSelectedEventReceiver.SendMessage(OnSelectedEventReceiverMethodName, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				OnSelectedEventReceiver.SendMessage("OnListSelected", SendMessageOptions.DontRequireReceiver);
			}
		}

		OnSelected(SelectedListIndex, SelectedListEntry);
	}


	protected virtual void OnSelected(int _idx, string _text)
	{
	}


}
