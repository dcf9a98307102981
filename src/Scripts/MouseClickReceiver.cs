/*
 * Keeps one click callback, replaced by each SetDelegate call, and calls it with every button
 * number it receives.
 */
using UnityEngine;

public class MouseClickReceiver : MonoBehaviour
{
	System.Action<int> itsClickSignal;

	//MouseClickDispatcher から押されたボタン番号で呼ばれる
	public void ReceiveClick(int theButton)
	{
		itsClickSignal(theButton);
	}

	public void SetDelegate(System.Action<int> theClickSignal)
	{
		itsClickSignal = theClickSignal;
	}
}
