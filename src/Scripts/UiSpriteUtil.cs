/*
 * Assigns sprites from arrays to UI controls through fixed child names. It sets a button's Image
 * and sprite states, each toggle's Background and Background/Checkmark, and a slider's Background,
 * Fill Area/Fill and Handle Slide Area/Handle. A missing child makes Find return null, and the
 * call throws.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UiSpriteUtil
{
	//ボタンの４状態（通常・ハイライト・押下・無効）のスプライトを theIndex から設定
	public static void SetupButtonS(Transform theButton, Sprite[] theSprites, int theIndex)
	{
		SpriteState theState = new SpriteState();
		// theIndex is the first of four consecutive sprites. With 8, sprite 8 is the normal image
		// and sprites 9, 10 and 11 are the highlighted, pressed and disabled states, so the array
		// needs at least theIndex + 4 entries.
		theState.highlightedSprite = theSprites[theIndex + 1];
		theState.pressedSprite = theSprites[theIndex + 2];
		theState.disabledSprite = theSprites[theIndex + 3];
		theButton.GetComponent<Image>().sprite = theSprites[theIndex];
		theButton.GetComponent<Button>().spriteState = theState;
	}

	//グループ内の各トグルに背景[0]とチェックマーク[1]
	public static void SetupTogglesT(Transform theGroup, Sprite[] theToggle)
	{
		foreach (Toggle theItem in theGroup.GetComponentsInChildren<Toggle>(true))
		{
			theItem.transform.Find("Background").GetComponent<Image>().sprite = theToggle[0];
			theItem.transform.Find("Background/Checkmark").GetComponent<Image>().sprite = theToggle[1];
		}
	}

	//スライダーに背景[0]・フィル[1]・ハンドル[2]
	public static void SetupSliderT(Transform theSlider, Sprite[] theSprites)
	{
		theSlider.Find("Background").GetComponent<Image>().sprite = theSprites[0];
		theSlider.Find("Fill Area/Fill").GetComponent<Image>().sprite = theSprites[1];
		theSlider.Find("Handle Slide Area/Handle").GetComponent<Image>().sprite = theSprites[2];
	}
}
