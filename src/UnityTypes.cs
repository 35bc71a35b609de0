/*
 * Shared enums: locale codes, progress bar direction, text and kind, and host platforms ending in
 * an Unkown fallback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public enum LocalizationType
{
	en_US,
	zh_CN,
}

public enum ProgressbarDirection
{
	Horizontal,
	Vertical
}

public enum ProgressbarTextTypes
{
	None,
	Percent,
	Range
}

public enum ProgressbarTypes
{
	Determinate,
	Indeterminate
}

public enum Platform
{
	OSXEditor,
	OSXPlayer,
	WindowsPlayer,
	WindowsEditor,
	IPhonePlayer,
	Android,
	Unkown
}
