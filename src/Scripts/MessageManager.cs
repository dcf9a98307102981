/*
 * Routes static ShowMessage calls to the most recent MessageManager whose Awake has run. It sets
 * the text and turns the Text component off for an empty string. Calling before any Awake throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageManager : MonoBehaviour
{
	public Text itsUiText;

	/// <summary>
	/// Tracks the enabled state set here, so the Text is toggled only on a change.
	/// </summary>
	bool itsEnableFlag;

	static MessageManager itsInstance;

	void Awake()
	{
		itsInstance = this;
	}

	public static void ShowMessage(string theMessage)
	{
		itsInstance.ShowMessageMain(theMessage);
	}

	void ShowMessageMain(string theMessage)
	{
		itsUiText.text = theMessage;
		if (theMessage == "")
		{
			if (itsEnableFlag)
			{
				itsUiText.enabled = false;
				itsEnableFlag = false;
			}
		}
		else
		{
			if (!itsEnableFlag)
			{
				itsUiText.enabled = true;
				itsEnableFlag = true;
			}
		}
	}
}
