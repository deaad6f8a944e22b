/*
 * Binds an NGUI input field to one game preference. Each text change is written to GamePrefs under
 * the EnumGamePrefs member named by gamePrefEnumStr, and submitting the field clicks btnStart.
 * Enum.Parse throws when that name is not a member, and a null or empty name turns writing off.
 */
using System;

using UnityEngine;


public class NGuiEdtGamePref : MonoBehaviour
{


	public Transform btnStart;

	public string gamePrefEnumStr;


	protected void Start()
	{
		// Submit forwards to AutoClick. Text changes go through OnInputDelegate, which reads
		// UIInput.current.
		EventDelegate.Add(GetComponent<UIInput>().onSubmit, AutoClick);
		EventDelegate.Add(GetComponent<UIInput>().onChange, OnInputDelegate);
	}


	protected void OnInputDelegate()
	{
		OnInput(UIInput.current.value);
	}


	protected void OnInput(string input)
	{
		if (gamePrefEnumStr == null || gamePrefEnumStr.Length == 0)
		{
			return;
		}
		string inputText = GetComponent<UIInput>().text;
		EnumGamePrefs enumVal = (EnumGamePrefs)Enum.Parse(typeof(EnumGamePrefs), gamePrefEnumStr);
		// PlayerPassword is never stored in prefs from this field.
		if (enumVal == EnumGamePrefs.PlayerPassword)
		{
			return;
		}
		GamePrefs.Set(enumVal, inputText);
	}


	protected void AutoClick()
	{
		if (btnStart)
		{
			btnStart.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
	}


	protected void PastedInput(string pastedInput)
	{
		if (gamePrefEnumStr == null || gamePrefEnumStr.Length == 0)
		{
			return;
		}
		string inputText = pastedInput;
		GetComponent<UIInput>().text = pastedInput;
		EnumGamePrefs enumVal = (EnumGamePrefs)Enum.Parse(typeof(EnumGamePrefs), gamePrefEnumStr);
		if (enumVal == EnumGamePrefs.PlayerPassword)
		{
			return;
		}
		GamePrefs.Set(enumVal, inputText);
	}


}
