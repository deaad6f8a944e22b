/*
 * Fills the attached popup with Localization's known languages, preselects the current one, and on
 * each change sets Localization.language to the picked value. With no known languages, the popup
 * keeps its items.
 */
using UnityEngine;
using UnityForms;

public class NGuiLanguageSelection : MonoBehaviour
{
	private UIPopupList popupList;

	protected void Start()
	{
		popupList = GetComponent<UIPopupList>();
		FillLanguages();
		EventDelegate.Add(popupList.onChange, OnLanguageSelection);
	}

	private void FillLanguages()
	{
		if (Localization.knownLanguages != null)
		{
			popupList.items.Clear();
			int i = 0;
			for (int count = Localization.knownLanguages.Length; i < count; i++)
			{
				popupList.items.Add(Localization.knownLanguages[i]);
			}
			popupList.selection = Localization.language;
		}
	}

	protected void OnLanguageSelection()
	{
		Localization.language = UIPopupList.current.value;
	}
}
