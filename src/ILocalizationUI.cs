/*
 * Contract for UI elements that LocalizationManager refreshes by calling InitLocalizedText.
 */
using UnityEngine;

public interface ILocalizationUI{
	void InitLocalizedText();
}
