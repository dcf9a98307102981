/*
 * Connects the prefs dialog's volume slider to an AudioVolumeManager. Awake finds the slider by
 * path and listens for changes, and each change goes through LinearToPosition into the manager.
 * Enabling shows AudioListener.volume on the slider, and disabling saves the prefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioVolumeSettingSd : MonoBehaviour
{
	public AudioVolumeManager itsVolumeManager;
	Slider itsSlider;

	void Awake()
	{
		itsSlider = transform.Find("PrefsCanvas/PrefsPanel/AudioVolumeGroup/AudioVolumeSlider").GetComponent<Slider>();
		itsSlider.onValueChanged.AddListener(SliderChanged);
	}

	public void SetOperationAvail(bool theValue)
	{
		if (theValue)
			itsSlider.value = AudioListener.volume;		//スライダーの 0〜1 は音量そのもの
		else
			itsVolumeManager.SavePrefs();
		itsSlider.interactable = theValue;
	}

	void SliderChanged(float theValue)
	{
		itsVolumeManager.SetVolumePosition(itsVolumeManager.LinearToPosition(theValue));
	}
}
