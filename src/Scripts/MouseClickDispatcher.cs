/*
 * While SetActive(true) holds, each Update hands every mouse button 0 to 2 pressed that frame to
 * all MouseClickReceivers on active objects.
 */
using UnityEngine;

public class MouseClickDispatcher : MonoBehaviour
{
	bool itsActiveFlag;

	//マウスボタン(0〜2)の押下を、その時アクティブな MouseClickReceiver に配る
	void Update()
	{
		if (!itsActiveFlag)
			return;
		for (int i = 0; i < 3; i++)
		{
			if (Input.GetMouseButtonDown(i))
			{
				foreach (MouseClickReceiver theReceiver in FindObjectsOfType<MouseClickReceiver>())
					theReceiver.ReceiveClick(i);
			}
		}
	}

	public void SetActive(bool theValue)
	{
		itsActiveFlag = theValue;
	}
}
