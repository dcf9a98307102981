/*
 * Passes every mouse click from a MouseClickReceiver on the same object to one callback, whichever
 * button was pressed. The receiver is given MouseClicked only on the first SetActive call.
 */
using UnityEngine;

public class MouseCueProbe : MonoBehaviour
{
	System.Action itsClickSignal;
	bool itsInitFlag = true;

	public void SetActive(bool theValue)
	{
		if (itsInitFlag)
		{
			GetComponent<MouseClickReceiver>().SetDelegate(MouseClicked);
			itsInitFlag = false;
		}
		gameObject.SetActive(theValue);
	}

	void MouseClicked(int theButton)
	{
		itsClickSignal();
	}

	//===================================================================

	public void SetDelegate(System.Action theClickSignal)
	{
		itsClickSignal = theClickSignal;
	}
}
