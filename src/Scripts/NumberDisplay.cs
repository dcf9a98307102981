/*
 * Shows a number on its child Images using the sprites given to SetDigitSprites, with the last
 * child as the ones digit. Blink alternately hides and restores the value kept at its start, every
 * 0.1 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NumberDisplay : MonoBehaviour
{
	Sprite[] itsDigitSprites;
	int itsValue = -1;

	public void SetDigitSprites(Sprite[] theDigitSprites)
	{
		itsDigitSprites = theDigitSprites;
	}

	//右詰め、上位の0は表示しない
	public void SetValue(int theValue)
	{
		Image[] theDigits = GetComponentsInChildren<Image>(true);
		itsValue = theValue;
		// Fills digits from the right. On six digits, 305 shows only the last three; 0 still shows
		// one 0; and 1234567 keeps 234567.
		for (int i = theDigits.Length - 1; 0 <= i; i--)
		{
			theDigits[i].sprite = itsDigitSprites[theValue % 10];
			theDigits[i].enabled = i == theDigits.Length - 1 || 0 < theValue;
			theValue /= 10;
		}
	}

	public void ResetValue()
	{
		itsValue = -1;
		foreach (Image theDigit in GetComponentsInChildren<Image>(true))
			theDigit.enabled = false;
	}

	public void Blink(int theCount)
	{
		StartCoroutine(BlinkSequence(theCount, itsValue));
	}

	IEnumerator BlinkSequence(int theCount, int theValue)
	{
		for (int i = 0; i < theCount; i++)
		{
			ResetValue();
			yield return new WaitForSeconds(0.1f);
			SetValue(theValue);
			yield return new WaitForSeconds(0.1f);
		}
	}
}
