// The Unity editor's and player's part, for which this repository has no scene file: builds the game's one scene
// in code (objects, components, public fields, button clicks, blank textures and sound clips), wakes it, and runs
// frames on typed commands that stand for the player's input. Tests build the same scene through this class.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class GameScene
{
	/// <summary>
	/// Objects kept from Build so that Describe and Sliding can read the screen through them
	/// instead of searching the scene by name.
	/// </summary>
	Transform itsEyeballs;
	Transform itsFallGuide;
	GameObject itsResultDisp;
	UiImageBar itsSpeedDisplay;
	NumberDisplay itsScoreDisplay;
	NumberDisplay[] itsRecordDisplays;
	Text itsMessage;
	GameObject itsFader;
	GameObject itsPrefsCanvas;
	GameObject itsHelpCanvas;
	Image itsHelpDisplay;
	Toggle[] itsSizeToggles;

	/// <summary>
	/// Makes a new scene from nothing. Every object is created, given its components and wired
	/// through public fields and button listeners. Only the final Player.Load wakes the scene, so
	/// no Awake runs while the wiring is still incomplete.
	/// </summary>
	public static GameScene Build()
	{
		GameScene theScene = new GameScene();
		// This must come first. Each new GameObject registers itself with Player, so without the
		// reset a second Build would keep the previous scene's objects, time and input.
		Player.Reset();

		// This object is passed first to Player.Load, so these providers wake before any other
		// object.
		GameObject theProviders = Make("SpriteProviders", null, typeof(GameSpriteProvider), typeof(DialogSpriteProvider), typeof(HelpSpriteProvider));
		theProviders.GetComponent<GameSpriteProvider>().itsBaseTexture = new Texture2D(512, 256);
		theProviders.GetComponent<DialogSpriteProvider>().itsBaseTexture = new Texture2D(512, 512);
		theProviders.GetComponent<HelpSpriteProvider>().itsAlphaTexture = new Texture2D(960, 1024);

		GameObject theField = Make("GameField", null, typeof(GameFieldController), typeof(GameFieldSetup));
		theScene.itsEyeballs = Make("Eyeballs", theField).transform;
		GameObject theFrame = Make("FieldFrame", theField);
		// Gives the names Frame01 to Frame10, because the D2 format pads to two digits, and then
		// OverLine.
		foreach (string theName in Enumerable.Range(1, 10).Select(i => "Frame" + i.ToString("D2")).Append("OverLine"))
			Make(theName, theFrame, typeof(SpriteRenderer));
		GameObject theGuide = Make("FallGuide", theFrame, typeof(SpriteRenderer), typeof(FallGuideMotor));
		theScene.itsFallGuide = theGuide.transform;
		theScene.itsFallGuide.localPosition = new Vector3(-7.5f, 0f, 0f);		//フィールドの外
		theScene.itsResultDisp = Make("ResultDisp", theField, typeof(SpriteRenderer), typeof(ResultAction));
		// Made inactive, so Player.Load skips it. It wakes only when something activates it, and
		// Describe reports it only while it is active. The mouse probe below is handled the same
		// way.
		theScene.itsResultDisp.SetActive(false);
		GameObject theProbe = Make("MouseCueProbe", null, typeof(MouseCueProbe), typeof(MouseClickReceiver));
		theProbe.SetActive(false);

		GameObject theUi = Make("GameUI", null, typeof(GameUiSetup));
		// The four main buttons start not interactable. The click command cannot reach them until
		// something makes them interactable.
		Button theStart = MakeButton("StartButton", theUi, false);
		Button thePrefs = MakeButton("PrefsButton", theUi, false);
		Button theHelp = MakeButton("HelpButton", theUi, false);
		Button theQuit = MakeButton("QuitButton", theUi, false);
		GameObject theScorePanel = Make("ScorePanel", theUi);
		theScene.itsSpeedDisplay = Make("SpeedDisplay", theScorePanel, typeof(UiImageBar)).GetComponent<UiImageBar>();
		// Makes ten marks, all hidden. Describe's speed figure counts the enabled ones, so it
		// starts at 0.
		for (int i = 1; i <= 10; i++)
			Make("SpeedMark" + i, theScene.itsSpeedDisplay.gameObject, typeof(Image)).GetComponent<Image>().enabled = false;
		Make("ScoreLabel", theScorePanel, typeof(Image));
		Make("RecordLabel", theScorePanel, typeof(Image));
		theScene.itsScoreDisplay = MakeNumber("ScoreDisplay", theScorePanel);
		// Makes RecordDisplay1 to RecordDisplay10, each built like ScoreDisplay. Their order here
		// is the order in which Describe prints them.
		theScene.itsRecordDisplays = Enumerable.Range(1, 10).Select(i => MakeNumber("RecordDisplay" + i, theScorePanel)).ToArray();
		GameObject theScore = Make("ScoreManager", null, typeof(ScoreManager), typeof(UserDataManager));
		// UserDataManager keeps this file under Application.persistentDataPath.
		theScore.GetComponent<UserDataManager>().itsFileName = "ScoreRecord.dat";
		theScore.GetComponent<ScoreManager>().itsDataFile = theScore.GetComponent<UserDataManager>();
		theScore.GetComponent<ScoreManager>().itsScoreDisplay = theScene.itsScoreDisplay;
		theScore.GetComponent<ScoreManager>().itsRecordDisplay = theScene.itsRecordDisplays;

		GameObject theVolume = Make("AudioVolumeManager", null, typeof(AudioVolumeManager));
		theVolume.GetComponent<AudioVolumeManager>().itsPrefsKey = "AudioVolume";
		theVolume.GetComponent<AudioVolumeManager>().itsDefaultPosition = 800;

		// One mask is shared by both dialogs through their DialogManager.itsMask, and it starts
		// inactive.
		GameObject theMask = Make("DialogMask", null);
		Make("DialogMaskImage", theMask, typeof(Image));
		theMask.SetActive(false);

		// The names below PrefsDialog must keep the paths that ScreenSizeSelectorTg and
		// AudioVolumeSettingSd look up in their Awake, such as
		// PrefsCanvas/PrefsPanel/WindowSizeGroup. If an object is renamed, Find returns null and
		// that Awake throws.
		GameObject thePrefsDialog = Make("PrefsDialog", null, typeof(DialogManager), typeof(PrefsManager), typeof(ScreenSizeSelectorTg), typeof(AudioVolumeSettingSd), typeof(PrefsUiSetup));
		thePrefsDialog.GetComponent<DialogManager>().itsMask = theMask;
		// 640x360 is also the window that Player.Reset sets, so toggle n asks for 640n by 360n.
		// Toggle 1 keeps the starting size, and toggle 3 gives 1920x1080.
		thePrefsDialog.GetComponent<ScreenSizeSelectorTg>().itsBaseWidth = 640;
		thePrefsDialog.GetComponent<ScreenSizeSelectorTg>().itsBaseHeight = 360;
		thePrefsDialog.GetComponent<AudioVolumeSettingSd>().itsVolumeManager = theVolume.GetComponent<AudioVolumeManager>();
		theScene.itsPrefsCanvas = Make("PrefsCanvas", thePrefsDialog);
		GameObject thePrefsPanel = Make("PrefsPanel", theScene.itsPrefsCanvas, typeof(Image));
		Button thePrefsClose = MakeButton("CloseButton", thePrefsPanel, false);
		Make("PrefsTitle", thePrefsPanel, typeof(Image));
		GameObject theSizeGroup = Make("WindowSizeGroup", thePrefsPanel, typeof(Image), typeof(ToggleGroup));
		Make("WindowSizeGroupLabel", theSizeGroup, typeof(Image));
		// Makes four toggles in one ToggleGroup, each with a Background/Checkmark pair, which is
		// the path UiSpriteUtil.SetupTogglesT reads.
		theScene.itsSizeToggles = Enumerable.Range(1, 4).Select(i => Make("WindowSizeToggle" + i, theSizeGroup, typeof(Toggle)).GetComponent<Toggle>()).ToArray();
		foreach (Toggle theToggle in theScene.itsSizeToggles)
		{
			theToggle.group = theSizeGroup.GetComponent<ToggleGroup>();
			Make("Checkmark", Make("Background", theToggle.gameObject, typeof(Image)), typeof(Image));
		}
		// Made without MakeButton, so it has no UiButtonSwitcher and its interactable state is not
		// set here.
		Make("FitButton", theSizeGroup, typeof(Image), typeof(Button));
		GameObject theVolumeGroup = Make("AudioVolumeGroup", thePrefsPanel, typeof(Image));
		Make("AudioVolumeGroupLabel", theVolumeGroup, typeof(Image));
		GameObject theSlider = Make("AudioVolumeSlider", theVolumeGroup, typeof(Slider));
		// These child names and paths are the ones that UiSpriteUtil.SetupSliderT looks up.
		Make("Background", theSlider, typeof(Image));
		Make("Fill", Make("Fill Area", theSlider), typeof(Image));
		Make("Handle", Make("Handle Slide Area", theSlider), typeof(Image));
		Make("PrefsHelp", thePrefsPanel, typeof(Image));
		theScene.itsPrefsCanvas.SetActive(false);

		GameObject theHelpDialog = Make("HelpDialog", null, typeof(DialogManager), typeof(HelpManager), typeof(HelpUiSetup));
		HelpManager theHelpManager = theHelpDialog.GetComponent<HelpManager>();
		theHelpDialog.GetComponent<DialogManager>().itsMask = theMask;
		theScene.itsHelpCanvas = Make("HelpCanvas", theHelpDialog);
		GameObject theHelpPanel = Make("HelpPanel", theScene.itsHelpCanvas, typeof(Image));
		Button theHelpClose = MakeButton("CloseButton", theHelpPanel, false);
		for (int i = 0; i < 4; i++)
		{
			// Makes a fresh copy on each pass because the lambda captures thePage. Page button 1
			// moves to page 0 and button 4 to page 3. Capturing i instead would give every button
			// the loop's end value, 4.
			int thePage = i;
			// Page buttons start interactable, unlike the other buttons made here.
			Button thePageButton = MakeButton("PageButton" + (i + 1), theHelpPanel, true);
			thePageButton.onClick.AddListener(() => theHelpManager.MovePage(thePage));
			theHelpManager.itsPageButton[i] = thePageButton.GetComponent<UiButtonSwitcher>();
		}
		Make("PageLineL", theHelpPanel, typeof(Image));
		Make("PageLineR", theHelpPanel, typeof(Image));
		theScene.itsHelpDisplay = Make("HelpDisplay", theHelpPanel, typeof(Image)).GetComponent<Image>();
		theHelpManager.itsHelpDisplay = theScene.itsHelpDisplay;
		theScene.itsHelpCanvas.SetActive(false);

		Make("GameTitle", null, typeof(SpriteRenderer), typeof(GameTitleAction));
		GameObject theMessage = Make("MessageText", null, typeof(Text), typeof(MessageManager));
		theScene.itsMessage = theMessage.GetComponent<Text>();
		// Hidden at first; Describe prints the message only while this Text is enabled.
		theScene.itsMessage.enabled = false;
		theMessage.GetComponent<MessageManager>().itsUiText = theScene.itsMessage;

		AudioClipPlayer thePlayer = Make("AudioClipPlayer", null, typeof(AudioSource), typeof(AudioClipPlayer)).GetComponent<AudioClipPlayer>();
		thePlayer.itsFallClip = new AudioClip { name = "fall" };
		thePlayer.itsFallVolume = 0.6f;
		thePlayer.itsEyeballClip = new AudioClip { name = "vanish" };
		thePlayer.itsEyeballVolume = 0.6f;
		thePlayer.itsOverflowClip = new AudioClip { name = "overflow" };
		thePlayer.itsOverflowVolume = 1.0f;

		theScene.itsFader = Make("OpeningFader", null, typeof(Image), typeof(OpeningFader));
		GameObject theMaster = Make("GameMaster", null, typeof(GameMasterController), typeof(MouseClickDispatcher));
		GameMasterController theController = theMaster.GetComponent<GameMasterController>();
		theController.itsGameField = theField.GetComponent<GameFieldController>();
		theController.itsPrefsDialog = thePrefsDialog.GetComponent<DialogManager>();
		theController.itsHelpDialog = theHelpDialog.GetComponent<DialogManager>();
		theController.itsStartButton = theStart.GetComponent<UiButtonSwitcher>();
		theController.itsPrefsButton = thePrefs.GetComponent<UiButtonSwitcher>();
		theController.itsHelpButton = theHelp.GetComponent<UiButtonSwitcher>();
		theController.itsQuitButton = theQuit.GetComponent<UiButtonSwitcher>();
		theController.itsOpeningFader = theScene.itsFader.GetComponent<OpeningFader>();
		// The four main buttons call the controller's commands directly, and each dialog's
		// CloseButton calls its own DialogManager.CloseDialog.
		theStart.onClick.AddListener(theController.CommandStart);
		thePrefs.onClick.AddListener(theController.CommandPrefs);
		theHelp.onClick.AddListener(theController.CommandHelp);
		theQuit.onClick.AddListener(theController.CommandQuit);
		thePrefsClose.onClick.AddListener(thePrefsDialog.GetComponent<DialogManager>().CloseDialog);
		theHelpClose.onClick.AddListener(theHelpDialog.GetComponent<DialogManager>().CloseDialog);

		GameFieldController theFieldController = theField.GetComponent<GameFieldController>();
		// Player.Asset takes the eyeball out of the scene's object list, so it is never woken or
		// updated itself.
		theFieldController.itsEyeballPrefab = Player.Asset(Make("Eyeball", null, typeof(SpriteRenderer), typeof(EyeballAction)));
		theFieldController.itsMouseProbe = theProbe.GetComponent<MouseCueProbe>();
		theFieldController.itsFallGuide = theGuide.GetComponent<FallGuideMotor>();
		theFieldController.itsResultDisp = theScene.itsResultDisp.GetComponent<ResultAction>();
		theFieldController.itsScoreManager = theScore.GetComponent<ScoreManager>();
		theFieldController.itsSpeedDisplay = theScene.itsSpeedDisplay;

		// Wakes the scene: the providers first, then every active object in the order it was made.
		// Every field above must be set before this call, because Awake runs here.
		Player.Load(theProviders);
		return theScene;
	}

	/// <summary>
	/// Makes a named object under theParent, or at the root when theParent is null, and adds the
	/// components in the given order.
	/// </summary>
	static GameObject Make(string theName, GameObject theParent, params Type[] theComponents)
	{
		GameObject theObject = new GameObject(theName);
		if (theParent)
			theObject.transform.parent = theParent.transform;
		foreach (Type theType in theComponents)
			theObject.AddComponent(theType);
		return theObject;
	}

	static Button MakeButton(string theName, GameObject theParent, bool theUsable)
	{
		// Every button gets an Image, a Button and a UiButtonSwitcher. theUsable sets only the
		// starting interactable state.
		Button theButton = Make(theName, theParent, typeof(Image), typeof(Button), typeof(UiButtonSwitcher)).GetComponent<Button>();
		theButton.interactable = theUsable;
		return theButton;
	}

	static NumberDisplay MakeNumber(string theName, GameObject theParent)
	{
		// Makes six hidden digit images, with Digit6 taking the ones digit in
		// NumberDisplay.SetValue. Until a value is set, Shown gives "-" for this display.
		GameObject theDisplay = Make(theName, theParent, typeof(NumberDisplay));
		for (int i = 1; i <= 6; i++)
			Make("Digit" + i, theDisplay, typeof(Image)).GetComponent<Image>().enabled = false;
		return theDisplay.GetComponent<NumberDisplay>();
	}

	//===============================================================

	// The player's input: wait S | click NAME | mouse [N] | fire | check N | slide V (0 to 1)
	public void Run(string theCommand)
	{
		// Splits on spaces and drops empty entries. An empty line has no first word, so it falls
		// to the default case, which prints the command list and runs no frame.
		string[] theWords = theCommand.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string theArgument = theWords.Length < 2 ? "" : theWords[1];
		switch (theWords.FirstOrDefault())
		{
			case "wait":
				// Runs round(S / 0.02) frames and stops early once the game quits. "wait 1" runs
				// 50 frames and "wait 0.5" runs 25. It returns, so no extra frame follows. With no
				// number, double.Parse throws.
				for (int i = (int)Math.Round(double.Parse(theArgument, CultureInfo.InvariantCulture) / Time.deltaTime); 0 < i && !Player.quit; i--)
					Player.Frame();
				return;
			case "click":
				// Tries the exact object name, then the name with Button appended, so "click
				// Start" finds StartButton. Only an interactable button on an active object
				// counts.
				Button theButton = Usable<Button>(theArgument) ?? Usable<Button>(theArgument + "Button");
				if (theButton)
					theButton.onClick.Invoke();
				else
					Console.WriteLine("no usable button " + theArgument);
				break;
			case "mouse":
				// With no argument this presses button 0. The press lasts only for the frame run
				// at the end of this method, because the end of each frame clears input. An N
				// outside 0 to 2 throws.
				Input.PressMouse(theArgument == "" ? 0 : int.Parse(theArgument));
				break;
			case "fire":
				Input.PressButton("Fire");
				break;
			case "check":
				// "check 2" turns WindowSizeToggle2 on through its isOn setter.
				Toggle theToggle = Usable<Toggle>("WindowSizeToggle" + theArgument);
				if (theToggle)
					theToggle.isOn = true;
				else
					Console.WriteLine("no usable toggle " + theArgument);
				break;
			case "slide":
				Slider theSlider = Usable<Slider>("AudioVolumeSlider");
				if (theSlider)
					theSlider.value = float.Parse(theArgument, CultureInfo.InvariantCulture);
				else
					Console.WriteLine("the volume slider is not usable");
				break;
			default:
				Console.WriteLine("commands: wait S | click NAME | mouse [N] | fire | check N | slide V");
				return;
		}
		// Each command except wait and unknown ones gets exactly one frame. In that frame the
		// pressed input is seen, and afterwards it is cleared.
		Player.Frame();
	}

	static T Usable<T>(string theName) where T : Selectable
	{
		// FindObjectsOfType skips inactive objects, which lets repeated names work. Both dialogs
		// have a CloseButton, and "click Close" reaches the one whose canvas is active, or the
		// first one found if both are. Returns null when nothing matches.
		return UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(s => s.name == theName && s.interactable);
	}

	//===============================================================

	// The eyeball sliding over the columns, if any.
	public EyeballAction Sliding()
	{
		// Searches inactive eyeballs too but keeps only those whose GetPresence is true. A local y
		// of 11 or more is the slide line, and an x below 10 limits it to the ten columns. Returns
		// null when no eyeball matches.
		return itsEyeballs.GetComponentsInChildren<EyeballAction>(true)
			.FirstOrDefault(e => e.GetPresence() && 11f <= e.transform.localPosition.y && e.transform.localPosition.x < 10f);
	}

	// What the screen shows.
	public string Describe()
	{
		// Once the game has quit, no other screen state is read.
		if (Player.quit)
			return "the game has quit";
		StringBuilder theText = new StringBuilder();
		// Rows 0 to 10 are ten columns wide; row 11 is the slide line and is 13 wide.
		char[][] theRows = Enumerable.Range(0, 12).Select(i => new string('.', i == 11 ? 13 : 10).ToCharArray()).ToArray();
		foreach (EyeballAction theEyeball in itsEyeballs.GetComponentsInChildren<EyeballAction>(true).Where(e => e.GetPresence()))
		{
			Vector3 thePosition = theEyeball.transform.localPosition;
			// Positions at y 10.5 and above go to the slide line, where x is floored, while field
			// rows round both values. An eyeball at (3.6, 11.2) lands in slide column 3, and one
			// at (3.6, 4.2) in row 4, column 4. Out-of-range columns are clamped to the row's
			// ends, and a later eyeball overwrites an earlier one in the same cell.
			int theRow = thePosition.y < 10.5f ? Mathf.RoundToInt(thePosition.y) : 11;
			int theColumn = theRow == 11 ? Mathf.FloorToInt(thePosition.x) : Mathf.RoundToInt(thePosition.x);
			theRows[theRow][Math.Clamp(theColumn, 0, theRows[theRow].Length - 1)] = "^>v<"[theEyeball.RefDirection()];
		}
		theText.AppendLine("time " + Player.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
		theText.AppendLine("slide  " + new string(theRows[11]));
		// Prints from row 10 down to row 0, so row 0 is the bottom line of the text.
		for (int i = 10; 0 <= i; i--)
			theText.AppendLine("row " + i.ToString().PadLeft(2) + " " + new string(theRows[i]));
		// The guide's column is its local x plus 5.5, rounded. The starting x of -7.5 gives -2,
		// which is outside 0 to 9, so the line shows "-". An x of -5.5 gives column 0.
		int theGuide = Mathf.RoundToInt(itsFallGuide.localPosition.x + 5.5f);
		theText.AppendLine("guide  " + (0 <= theGuide && theGuide < 10 ? new string(' ', theGuide) + "*" : "-"));
		// The speed figure counts the enabled Images below SpeedDisplay, which are only its ten
		// marks.
		theText.AppendLine("speed " + itsSpeedDisplay.GetComponentsInChildren<Image>(true).Count(i => i.enabled)
			+ "  score " + Shown(itsScoreDisplay) + "  records " + string.Join(" ", itsRecordDisplays.Select(Shown)));
		// Lists every interactable control on an active object, that is, the names the click
		// command can use.
		theText.AppendLine("usable: " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<Selectable>().Where(s => s.interactable).Select(s => s.name)));
		if (itsMessage.enabled)
			theText.AppendLine("message: " + itsMessage.text);
		// A destroyed fader tests false, so this line disappears once the fader is gone.
		if (itsFader)
			theText.AppendLine("opening fader: alpha " + itsFader.GetComponent<Image>().color.a.ToString("0.00", CultureInfo.InvariantCulture));
		if (itsResultDisp.activeSelf)
			theText.AppendLine("result display shown");
		if (itsPrefsCanvas.activeSelf)
			theText.AppendLine("prefs dialog: volume " + AudioListener.volume.ToString("0.00", CultureInfo.InvariantCulture)
				+ "  window " + Screen.width + "x" + Screen.height
				+ "  sizes " + string.Concat(itsSizeToggles.Select(t => t.isOn ? "[x]" : "[ ]")));
		if (itsHelpCanvas.activeSelf)
			theText.AppendLine("help dialog: page " + (Array.IndexOf(HelpSpriteProvider.GetHelpContents(), itsHelpDisplay.sprite) + 1));
		return theText.ToString();
	}

	// A number display's digits as shown, "-" when blank.
	static string Shown(NumberDisplay theDisplay)
	{
		// Each enabled digit becomes the index of its sprite in GameSpriteProvider.GetUiDigits(),
		// and these are joined in child order. Digits showing the sprites at indexes 1, 2 and 0
		// give "120".
		string theDigits = string.Concat(theDisplay.GetComponentsInChildren<Image>(true)
			.Where(i => i.enabled).Select(i => Array.IndexOf(GameSpriteProvider.GetUiDigits(), i.sprite)));
		return theDigits == "" ? "-" : theDigits;
	}
}
