/*
 * NGuiButtonOnClickHandler passes a clicked button's Transform to implementers of
 * NGuiButtonOnClick.
 */
using UnityEngine;

public interface INGuiButtonOnClick
{
	void NGuiButtonOnClick(Transform _t);
}
