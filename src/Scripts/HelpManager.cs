/*
 * Shows one help page sprite at a time and turns off the current page's button so it cannot be
 * picked again. The sprites are fetched on the first open, and page 0 is shown then; later opens
 * keep whatever page was last shown. Opening and closing are hooked to the DialogManager on the
 * same object in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour
{
	public UiButtonSwitcher[] itsPageButton = new UiButtonSwitcher[4];

	public Image itsHelpDisplay;
	Sprite[] itsHelpContents;
	/// <summary>
	/// -1 means no page is shown yet, so MovePage skips re-enabling an earlier button.
	/// </summary>
	int itsCurrentPage = -1;

	//====================================================

	void Awake()
	{
		GetComponent<DialogManager>().SetDelegate(OpenHelp, CloseHelp);
	}

	//====================================================

	public void MovePage(int thePage)
	{
		if (thePage != itsCurrentPage)
		{
			if (0 <= itsCurrentPage)
				itsPageButton[itsCurrentPage].SetInteractable(true);
			// thePage must be a valid index into both the sprite array and the button array.
			itsHelpDisplay.sprite = itsHelpContents[thePage];
			itsCurrentPage = thePage;
			itsPageButton[itsCurrentPage].SetInteractable(false);
		}
	}

	void OpenHelp()
	{
		if (itsHelpContents == null)
		{
			itsHelpContents = HelpSpriteProvider.GetHelpContents();
		}
		if (itsCurrentPage < 0)
			MovePage(0);
	}

	void CloseHelp()
	{
	}
}
