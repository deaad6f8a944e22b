/*
 * Moves the first sibling inventory grid's page by PageAdd on click, e.g. page 2 becomes 3 when
 * PageAdd is 1.
 */
using UnityEngine;

public class NGuiInvGridPageButton : MonoBehaviour
{
	public int PageAdd;

	private NGuiInvGrid invGrid;

	protected void Awake()
	{
		for (int i = 0; i < base.transform.parent.childCount; i++)
		{
			Transform child = base.transform.parent.GetChild(i);
			invGrid = child.GetComponent<NGuiInvGrid>();
			if (invGrid != null)
			{
				break;
			}
		}
	}

	protected void OnClick()
	{
		if ((bool)invGrid)
		{
			invGrid.SetPage(invGrid.GetPage() + PageAdd);
		}
	}
}
