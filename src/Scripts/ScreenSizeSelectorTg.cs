/*
 * Offers window sizes as whole multiples of a base size. Awake finds the toggles and the fit
 * button by path under this object. Turning toggle i on sets the window to the base size times
 * i+1, and the fit button turns on the largest size that fits the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenSizeSelectorTg : MonoBehaviour
{
	public int itsBaseWidth;
	public int itsBaseHeight;
	Toggle[] itsToggles;
	Button itsFitButton;

	void Awake()
	{
		Transform theGroup = transform.Find("PrefsCanvas/PrefsPanel/WindowSizeGroup");
		itsToggles = theGroup.GetComponentsInChildren<Toggle>(true);
		itsFitButton = theGroup.Find("FitButton").GetComponent<Button>();
		itsFitButton.onClick.AddListener(FitSize);
		for (int i = 0; i < itsToggles.Length; i++)
		{
			int theScale = i + 1;		//トグルは小さいサイズから順（基本サイズの整数倍）
			itsToggles[i].onValueChanged.AddListener(theOn =>
			{
				if (theOn)
					Screen.SetResolution(itsBaseWidth * theScale, itsBaseHeight * theScale, false);
			});
		}
	}

	public void SetOperationAvail(bool theValue)
	{
		foreach (Toggle theToggle in itsToggles)
			theToggle.interactable = theValue;
		itsFitButton.interactable = theValue;
	}

	//ディスプレイに収まる最大のサイズを選ぶ
	void FitSize()
	{
		Resolution theDisplay = Screen.currentResolution;
		// With a 640x360 base on a 1920x1080 display, 1920/640 and 1080/360 are both 3, so toggle
		// 3 turns on. A display smaller than the base still gets toggle 1.
		int theScale = Mathf.Min(theDisplay.width / itsBaseWidth, theDisplay.height / itsBaseHeight);
		itsToggles[Mathf.Clamp(theScale, 1, itsToggles.Length) - 1].isOn = true;
	}
}
