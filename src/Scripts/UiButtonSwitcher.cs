/*
 * Turns the Button on the same GameObject usable or unusable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiButtonSwitcher : MonoBehaviour
{
	public void SetInteractable(bool theValue)
	{
		GetComponent<Button>().interactable = theValue;
	}
}
