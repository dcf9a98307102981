/*
 * Fills the main canvas's four buttons, speed bar, two score labels and eleven number displays
 * with sprites from GameSpriteProvider, then removes itself. It expects to sit on the canvas
 * itself with a "ScorePanel" child. A missing panel child throws when its component is read.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUiSetup : MonoBehaviour
{
	void Awake()
	{
		Sprite[] theUiButtons = GameSpriteProvider.GetUiButtons();
		Sprite[] theUiDigits = GameSpriteProvider.GetUiDigits();
		Sprite[] theScoreLabel = GameSpriteProvider.GetScoreLabel();
		Sprite theSpeedMark = GameSpriteProvider.GetSpeedMark();

		Transform theCanvas = transform;
		Transform theScorePanel = theCanvas.Find("ScorePanel");

		// Each button gets its own start offset into the same sprite array, four apart.
		UiSpriteUtil.SetupButtonS(theCanvas.Find("StartButton"), theUiButtons, 0);
		UiSpriteUtil.SetupButtonS(theCanvas.Find("PrefsButton"), theUiButtons, 4);
		UiSpriteUtil.SetupButtonS(theCanvas.Find("HelpButton"), theUiButtons, 8);
		UiSpriteUtil.SetupButtonS(theCanvas.Find("QuitButton"), theUiButtons, 12);

		theScorePanel.Find("SpeedDisplay").GetComponent<UiImageBar>().SetSprite(theSpeedMark);
		// Label index 0 goes to the current score and index 1 to the record heading.
		theScorePanel.Find("ScoreLabel").GetComponent<Image>().sprite = theScoreLabel[0];
		theScorePanel.Find("RecordLabel").GetComponent<Image>().sprite = theScoreLabel[1];
		// The score display and all ten record displays share one digit sprite array.
		theScorePanel.Find("ScoreDisplay").GetComponent<NumberDisplay>().SetDigitSprites(theUiDigits);
		theScorePanel.Find("RecordDisplay1").GetComponent<NumberDisplay>().SetDigitSprites(theUiDigits);
		theScorePanel.Find("RecordDisplay2").GetComponent<NumberDisplay>().SetDigitSprites(theUiDigits);
		theScorePanel.Find("RecordDisplay3").GetComponent<NumberDisplay>().SetDigitSprites(theUiDigits);
		theScorePanel.Find("RecordDisplay4").GetComponent<NumberDisplay>().SetDigitSprites(theUiDigits);
		theScorePanel.Find("RecordDisplay5").GetComponent<NumberDisplay>().SetDigitSprites(theUiDigits);
		theScorePanel.Find("RecordDisplay6").GetComponent<NumberDisplay>().SetDigitSprites(theUiDigits);
		theScorePanel.Find("RecordDisplay7").GetComponent<NumberDisplay>().SetDigitSprites(theUiDigits);
		theScorePanel.Find("RecordDisplay8").GetComponent<NumberDisplay>().SetDigitSprites(theUiDigits);
		theScorePanel.Find("RecordDisplay9").GetComponent<NumberDisplay>().SetDigitSprites(theUiDigits);
		theScorePanel.Find("RecordDisplay10").GetComponent<NumberDisplay>().SetDigitSprites(theUiDigits);

		// Only this component is destroyed, so the configured UI stays.
		Destroy(this);
	}
}
