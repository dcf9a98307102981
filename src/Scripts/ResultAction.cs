/*
 * Shows this object, plays the overflow sound, and after two seconds calls the hide callback and
 * deactivates itself. The callback runs before deactivation and must be set first.
 */
using UnityEngine;
using System.Collections;

public class ResultAction : MonoBehaviour
{
	System.Action itsHideSignal;

	public void ShowResult()
	{
		gameObject.SetActive(true);
		AudioClipPlayer.PlayOverflow();
		StartCoroutine("ResultSequence");
	}

	IEnumerator ResultSequence()
	{
		yield return new WaitForSeconds(2.0f);

		itsHideSignal();
		gameObject.SetActive(false);
	}

	//===================================================================

	public void SetDelegate(System.Action theHideSignal)
	{
		itsHideSignal = theHideSignal;
	}
}
