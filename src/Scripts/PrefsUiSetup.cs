/*
 * Assigns sprites for the preferences dialog: close button, panel, title, the window size group
 * with its toggles and fit button, the volume group with its slider, and the help image. The
 * sprites come from DialogSpriteProvider and HelpSpriteProvider, and the component then removes
 * itself. Single sprites are copied into locals, so both providers' Awake must run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrefsUiSetup : MonoBehaviour
{
	void Awake()
	{
		Sprite[] theUiButtons = DialogSpriteProvider.GetUiButtons();
		Sprite[] theUiToggle = DialogSpriteProvider.GetUiToggle();
		Sprite[] theUiSlider = DialogSpriteProvider.GetUiSlider();
		Sprite[] thePrefsLabel = DialogSpriteProvider.GetPrefsLabel();
		Sprite theFrame = DialogSpriteProvider.GetFrame();
		Sprite thePlane = DialogSpriteProvider.GetPlane();
		Sprite thePrefsHelp = HelpSpriteProvider.GetPrefsHelp();

		Transform theCanvas = transform.Find("PrefsCanvas");
		Transform thePrefsPanel = theCanvas.Find("PrefsPanel");
		Transform theWindowSizeGroup = thePrefsPanel.Find("WindowSizeGroup");
		Transform theAudioVolumeGroup = thePrefsPanel.Find("AudioVolumeGroup");

		UiSpriteUtil.SetupButtonS(thePrefsPanel.Find("CloseButton"), theUiButtons, 0);

		thePrefsPanel.GetComponent<Image>().sprite = thePlane;

		// Label 0 is the 252x60 cell at y 322, label 1 the one at y 450, and label 2 the 124x60
		// cell.
		thePrefsPanel.Find("PrefsTitle").GetComponent<Image>().sprite = thePrefsLabel[0];

		theWindowSizeGroup.GetComponent<Image>().sprite = theFrame;
		theWindowSizeGroup.Find("WindowSizeGroupLabel").GetComponent<Image>().sprite = thePrefsLabel[1];
		UiSpriteUtil.SetupTogglesT(theWindowSizeGroup, theUiToggle);
		// Offset 20 starts at the 80x48 cells, the last group in the button array.
		UiSpriteUtil.SetupButtonS(theWindowSizeGroup.Find("FitButton"), theUiButtons, 20);

		theAudioVolumeGroup.GetComponent<Image>().sprite = theFrame;
		theAudioVolumeGroup.Find("AudioVolumeGroupLabel").GetComponent<Image>().sprite = thePrefsLabel[2];
		UiSpriteUtil.SetupSliderT(theAudioVolumeGroup.Find("AudioVolumeSlider"), theUiSlider);

		thePrefsPanel.Find("PrefsHelp").GetComponent<Image>().sprite = thePrefsHelp;

		Destroy(this);
	}
}
