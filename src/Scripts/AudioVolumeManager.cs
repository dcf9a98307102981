/*
 * Keeps a volume position from 0 to 1000 and maps it onto AudioListener.volume through an
 * exponential curve, which gives a change in position a similar audible step at low and high
 * volume. When a key is set, the position is loaded from PlayerPrefs in Awake, but it is written
 * back only when SavePrefs is called.
 */
using UnityEngine;

public class AudioVolumeManager : MonoBehaviour
{
	public string itsPrefsKey;
	public int itsDefaultPosition;
	int itsCurrentPosition;

	void Awake()
	{
		if (0 < itsPrefsKey.Length)
			itsCurrentPosition = Mathf.Clamp(PlayerPrefs.GetInt(itsPrefsKey, itsDefaultPosition), 0, 1000);
		else
			itsCurrentPosition = Mathf.Clamp(itsDefaultPosition, 0, 1000);
			
		SetAudioVolume(itsCurrentPosition);
	}

	public void SetVolumePosition(int thePosition)
	{
		itsCurrentPosition = Mathf.Clamp(thePosition, 0, 1000);
		SetAudioVolume(itsCurrentPosition);
	}

	public int LinearToPosition(float theLinearPosition)		// 0〜1 → 0 〜 1000
	{
		// Inverse of SetAudioVolume: linear 0.5 gives log base 101 of 51, about 0.852, so position
		// 852.
		return Mathf.RoundToInt(Mathf.Log(theLinearPosition * 100.0f + 1.0f, 101.0f) * 1000.0f);
	}

	public int RefVolumePosition()
	{
		return itsCurrentPosition;
	}

	public void SavePrefs()
	{
		if (0 < itsPrefsKey.Length)
			PlayerPrefs.SetInt(itsPrefsKey, itsCurrentPosition);
	}

	//===============================================================

	void SetAudioVolume(int thePosition)	// 0 〜 1000 → 0〜1
	{
		// Position 500 gives (101^0.5 - 1) / 100, about 0.09; position 0 gives 0 and 1000 gives 1.
		AudioListener.volume = Mathf.Clamp01((Mathf.Pow(101.0f, thePosition * 0.001f) - 1.0f) / 100.0f);
	}
}
