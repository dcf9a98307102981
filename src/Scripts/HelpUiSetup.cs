/*
 * Fits the help dialog's close button, four page buttons, page lines and panel background with
 * sprites from DialogSpriteProvider, then removes itself. The line and plane sprites are copied
 * into locals here, so the provider's Awake must run first or they stay null.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpUiSetup : MonoBehaviour
{
	void Awake()
	{
		Sprite[] theUiButtons = DialogSpriteProvider.GetUiButtons();
		Sprite theLine = DialogSpriteProvider.GetLine();
		Sprite thePlane = DialogSpriteProvider.GetPlane();

		Transform theCanvas = transform.Find("HelpCanvas");
		Transform theHelpPanel = theCanvas.Find("HelpPanel");

		// Offset 0 starts at the 60x60 cells, and offsets 4 to 16 start at the four 128x60 groups
		// built by DialogSpriteProvider.
		UiSpriteUtil.SetupButtonS(theHelpPanel.Find("CloseButton"), theUiButtons, 0);
		UiSpriteUtil.SetupButtonS(theHelpPanel.Find("PageButton1"), theUiButtons, 4);
		UiSpriteUtil.SetupButtonS(theHelpPanel.Find("PageButton2"), theUiButtons, 8);
		UiSpriteUtil.SetupButtonS(theHelpPanel.Find("PageButton3"), theUiButtons, 12);
		UiSpriteUtil.SetupButtonS(theHelpPanel.Find("PageButton4"), theUiButtons, 16);
		theHelpPanel.Find("PageLineL").GetComponent<Image>().sprite = theLine;
		theHelpPanel.Find("PageLineR").GetComponent<Image>().sprite = theLine;

		theHelpPanel.GetComponent<Image>().sprite = thePlane;

		Destroy(this);
	}
}
