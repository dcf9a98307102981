/*
 * Shows a count as a row of child Images that share one sprite. SetValue(3) shows the first three
 * marks in child order and hides the rest, and a count above the number of marks shows them all.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiImageBar : MonoBehaviour
{
	public void SetSprite(Sprite theSprite)
	{
		foreach (Image theMark in GetComponentsInChildren<Image>(true))
			theMark.sprite = theSprite;
	}

	//先頭から theValue 個のマークを表示（0で全て非表示）
	public void SetValue(int theValue)
	{
		Image[] theMarks = GetComponentsInChildren<Image>(true);
		for (int i = 0; i < theMarks.Length; i++)
			theMarks[i].enabled = i < theValue;
	}
}
