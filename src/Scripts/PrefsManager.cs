/*
 * Turns the screen size and volume controls on while the preferences dialog is open and off when
 * it closes, through callbacks set on the DialogManager. All three components must be on this
 * GameObject. DialogManager calls these after the canvas is shown and before it is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrefsManager : MonoBehaviour
{
	ScreenSizeSelectorTg itsScreenSizeSelector;
	AudioVolumeSettingSd itsAudioVolumeSetting;

	//====================================================

	void Awake()
	{
		GetComponent<DialogManager>().SetDelegate(OpenPrefs, ClosePrefs);

		itsScreenSizeSelector = GetComponent<ScreenSizeSelectorTg>();
		itsAudioVolumeSetting = GetComponent<AudioVolumeSettingSd>();
	}

	void OpenPrefs()
	{
		itsScreenSizeSelector.SetOperationAvail(true);
		itsAudioVolumeSetting.SetOperationAvail(true);
	}

	void ClosePrefs()
	{
		itsScreenSizeSelector.SetOperationAvail(false);
		itsAudioVolumeSetting.SetOperationAvail(false);
	}
}
