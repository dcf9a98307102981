/*
 * Plays the game by building the example's scene and feeding it typed commands, then checks the
 * text that GameScene.Describe prints. The records and prefs tests also check the files written
 * under a temporary folder. Helpers build up from Run: Until advances frames until a condition
 * holds, and Drop places one sliding eyeball. PlayClearThenOverflow uses Drop to play a whole
 * scripted game. Parallel runs are turned off because the Player lists, Console output and
 * Application.persistentDataPath are process-wide statics that every test changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game played through the scene as the example builds it, with the player's typed commands.
public class GameTests : IDisposable
{
	/// <summary>
	/// Each test gets a fresh folder, so PlayerPrefs.txt and ScoreRecord.dat start absent unless
	/// the test writes them; Dispose deletes it.
	/// </summary>
	readonly string itsFolder = Directory.CreateTempSubdirectory().FullName;
	readonly StringWriter itsOutput = new StringWriter();

	public GameTests()
	{
		Application.persistentDataPath = itsFolder;
		// Captures everything printed, so tests can search it for sound lines such as "[sound]
		// fall".
		Console.SetOut(itsOutput);
	}

	public void Dispose()
	{
		Directory.Delete(itsFolder, true);
	}

	static string Line(GameScene theScene, string thePrefix)
	{
		// Returns the first Describe line with that prefix, trimmed at the end, or null when there
		// is none; tests use null to assert that a display is gone.
		return theScene.Describe().Split('\n').FirstOrDefault(l => l.StartsWith(thePrefix))?.TrimEnd();
	}

	static GameScene Opened()
	{
		GameScene theScene = GameScene.Build();
		// 1.2 seconds is 60 frames of 0.02 s; the opening test expects the menu buttons to be
		// usable by then.
		theScene.Run("wait 1.2");
		return theScene;
	}

	// Runs frames until the condition holds, two minutes of game time at most.
	static void Until(GameScene theScene, Func<bool> theCondition)
	{
		// 6000 frames of 0.02 s is 120 s; the check after the loop turns a timeout into a failed
		// assertion.
		for (int i = 0; i < 6000 && !theCondition(); i++)
			theScene.Run("wait 0.02");
		Assert.True(theCondition());
	}

	// Waits for the next sliding eyeball, drops it into the column the choice gives for its direction, waits for it to fall.
	static void Drop(GameScene theScene, Func<int, int> theChoice, string theCommand)
	{
		Until(theScene, () => theScene.Sliding() != null);
		EyeballAction theEyeball = theScene.Sliding();
		// The choice may send an eyeball elsewhere when its direction is not the one the plan
		// needs.
		int theColumn = theChoice(theEyeball.RefDirection());
		Until(theScene, () => theEyeball.RefFallIndex() == theColumn);
		theScene.Run(theCommand);
		Until(theScene, () => theEyeball.transform.localPosition.y < 11f);
	}

	// Right-looking at column 0, any at 1, left-looking at 2, up-looking on column 0, then down-looking on column 1:
	// the four around column 1 vanish and the one on column 0 falls. The others go to columns 7 and 9, where nothing can clear.
	// Then nothing is pressed: the eyeballs drop into column 0 until it reaches the top row.
	static GameScene PlayClearThenOverflow()
	{
		GameScene theScene = Opened();
		int[] thePlanColumn = { 0, 1, 2, 0, 1 };
		int[] thePlanDirection = { 1, -1, 3, 0, 2 };
		int theStep = 0;
		int theOther = 0;
		theScene.Run("click Start");
		while (theStep < 5)
		{
			// theStep advances only when a drop matches the plan, which has direction -1 for
			// "any". Off-plan eyeballs alternate 9, 7, 9 through theOther. The command is picked
			// before the choice runs, so it follows the step still waiting.
			Drop(theScene, d =>
			{
				if (thePlanDirection[theStep] < 0 || thePlanDirection[theStep] == d)
					return thePlanColumn[theStep++];
				return theOther++ % 2 == 0 ? 9 : 7;
			}, theStep % 2 == 0 ? "mouse" : "fire");
		}
		theScene.Run("wait 1");
		// "row  0 " is 7 characters, so characters 7 to 9 are columns 0 to 2: only the up-looking
		// eyeball remains, now on the bottom row.
		Assert.Equal("^..", Line(theScene, "row  0").Substring(7, 3));
		Assert.Equal("...", Line(theScene, "row  1").Substring(7, 3));
		Until(theScene, () => Line(theScene, "result") != null);
		return theScene;
	}

	[Fact]
	public void OpeningFadesOutShowsTheVersionAndThenMakesTheButtonsUsable()
	{
		GameScene theScene = GameScene.Build();
		theScene.Run("click Start");
		theScene.Run("wait 0.3");
		// Half a fade in, the version from Application.version shows and no button is usable yet;
		// the early click is expected to start nothing, so speed still reads 0.
		Assert.Equal("message: ver. 1.0", Line(theScene, "message"));
		Assert.Equal("usable:", Line(theScene, "usable"));
		Assert.NotNull(Line(theScene, "opening fader"));
		theScene.Run("wait 0.9");
		Assert.Null(Line(theScene, "opening fader"));
		Assert.Equal("usable: StartButton PrefsButton HelpButton QuitButton", Line(theScene, "usable"));
		Assert.Equal("speed 0", Line(theScene, "speed").Substring(0, 7));
		theScene.Run("wait 5");
		Assert.Null(Line(theScene, "message"));
	}

	[Fact]
	public void QuitDuringAGameClearsTheFieldAndEndsTheProgram()
	{
		GameScene theScene = Opened();
		theScene.Run("click Start");
		theScene.Run("wait 0.5");
		// A game cleared while its first eyeball still enters: the next game must bring eyeballs in again.
		GameFieldController theField = UnityEngine.Object.FindObjectsOfType<GameFieldController>()[0];
		theField.GameAbort();
		theField.GameStart();
		theScene.Run("wait 7");
		// Mapping every direction glyph to 'v' accepts an eyeball of any direction in column 0.
		Assert.Equal("row  0 v.........", Line(theScene, "row  0").Replace('^', 'v').Replace('<', 'v').Replace('>', 'v'));
		theScene.Run("click Quit");
		theScene.Run("wait 0.3");
		Assert.Equal("row  0 ..........", Line(theScene, "row  0"));
		Assert.Equal("usable:", Line(theScene, "usable"));
		// Application.Quit only sets Player.quit, and that is expected only after the closing
		// fade's second 0.3 s.
		Assert.False(Player.quit);
		theScene.Run("wait 0.3");
		Assert.True(Player.quit);
	}

	[Fact]
	public void PlayDropsIntoChosenColumnsClearsFourAndEndsOnOverflow()
	{
		GameScene theScene = PlayClearThenOverflow();
		string theSounds = itsOutput.ToString();
		Assert.Contains("[sound] fall", theSounds);
		Assert.Contains("[sound] vanish", theSounds);
		Assert.Contains("[sound] overflow", theSounds);
		Assert.Equal("result display shown", Line(theScene, "result"));
		Assert.Equal("usable: QuitButton", Line(theScene, "usable"));
		theScene.Run("wait 2.1");
		Assert.Null(Line(theScene, "result"));
		theScene.Run("click Start");
		theScene.Run("wait 1");
		Assert.Equal("row 10 ..........", Line(theScene, "row 10"));
		// The next game starts with an empty field, speed 1 and score 0.
		Assert.Equal("speed 1  score 0", Line(theScene, "speed").Substring(0, 16));
	}

	[Fact]
	public void ScoreEntersTheRecordsWhichAreSavedAndReadBack()
	{
		GameScene theScene = PlayClearThenOverflow();
		Assert.Equal("speed 0  score 1  records - - - - - - - - - -", Line(theScene, "speed"));
		HashSet<string> theShown = new HashSet<string>();
		for (int i = 0; i < 100; i++)
		{
			theScene.Run("wait 0.02");
			// "speed 0  score 1  records " is 26 characters, so this takes the first two record
			// slots; over 100 frames only "- -" and "1 -" may appear.
			theShown.Add(Line(theScene, "speed").Substring(26, 3));
		}
		Assert.Equal(new[] { "- -", "1 -" }, theShown.OrderBy(s => s));
		Assert.Equal("speed 0  score 1  records 1 - - - - - - - - -", Line(theScene, "speed"));
		// Ten 20-bit records make 200 bits, which is 25 bytes.
		Assert.Equal(25, File.ReadAllBytes(Path.Combine(itsFolder, "ScoreRecord.dat")).Length);
		theScene = Opened();
		// A newly built scene reads the saved record back and starts with score 0.
		Assert.Equal("speed 0  score 0  records 1 - - - - - - - - -", Line(theScene, "speed"));
	}

	[Fact]
	public void AScoreEqualToARecordDoesNotEnterTheRecordsAgain()
	{
		// Only the first byte is set; the final assertion expects this file to show a single
		// record of 1 that the game's score of 1 does not duplicate.
		byte[] theData = new byte[25];
		theData[0] = 1;
		File.WriteAllBytes(Path.Combine(itsFolder, "ScoreRecord.dat"), theData);
		GameScene theScene = PlayClearThenOverflow();
		theScene.Run("wait 2");
		Assert.Equal("speed 0  score 1  records 1 - - - - - - - - -", Line(theScene, "speed"));
	}

	[Fact]
	public void ARecordFileOfAnotherLengthGivesEmptyRecords()
	{
		// At 24 bytes, one short, every record is expected to read as empty.
		File.WriteAllBytes(Path.Combine(itsFolder, "ScoreRecord.dat"), Enumerable.Repeat((byte)0xFF, 24).ToArray());
		GameScene theScene = Opened();
		Assert.Equal("speed 0  score 0  records - - - - - - - - - -", Line(theScene, "speed"));
	}

	[Fact]
	public void BitArreyUtilKeepsTwentyBitValuesApartAcrossByteBoundaries()
	{
		// Fields start every 20 bits, so every other one begins mid-byte; 1048575 is the largest
		// 20-bit value. The 0xFF fill makes any bit left unwritten show up in the read-back.
		int[] theValues = { 999999, 0, 1, 524288, 12345, 1048575, 7, 65536, 0, 999998 };
		byte[] theData = Enumerable.Repeat((byte)0xFF, 25).ToArray();
		for (int i = 0; i < 10; i++)
			BitArreyUtil.SetInt(theData, i * 20, 20, theValues[i]);
		Assert.Equal(theValues, Enumerable.Range(0, 10).Select(i => BitArreyUtil.GetInt(theData, i * 20, 20)));
	}

	[Fact]
	public void PrefsSetsTheVolumeAndTheWindowSizeAndKeepsTheVolume()
	{
		GameScene theScene = Opened();
		theScene.Run("click Prefs");
		theScene.Run("wait 1.5");
		Assert.Equal("usable: CloseButton WindowSizeToggle1 WindowSizeToggle2 WindowSizeToggle3 WindowSizeToggle4 FitButton AudioVolumeSlider", Line(theScene, "usable"));
		theScene.Run("slide 0.25");
		// Toggle 2 is 1280x720; Fit takes the 1920x1080 from Screen.currentResolution and checks
		// toggle 3.
		theScene.Run("check 2");
		Assert.Equal("prefs dialog: volume 0.25  window 1280x720  sizes [ ][x][ ][ ]", Line(theScene, "prefs"));
		theScene.Run("click Fit");
		Assert.Equal("prefs dialog: volume 0.25  window 1920x1080  sizes [ ][ ][x][ ]", Line(theScene, "prefs"));
		theScene.Run("click Close");
		theScene.Run("wait 1.5");
		Assert.Null(Line(theScene, "prefs"));
		Assert.Equal("usable: StartButton PrefsButton HelpButton QuitButton", Line(theScene, "usable"));
		// A newly built scene is expected to restore the 0.25 volume saved through PlayerPrefs.
		Opened();
		Assert.Equal(0.25f, AudioListener.volume, 2);
	}

	[Fact]
	public void HelpOpensOnPageOneAndShowsEachPage()
	{
		GameScene theScene = Opened();
		theScene.Run("click Help");
		theScene.Run("wait 1.5");
		Assert.Equal("help dialog: page 1", Line(theScene, "help"));
		Assert.Equal("usable: CloseButton PageButton2 PageButton3 PageButton4", Line(theScene, "usable"));
		theScene.Run("click PageButton3");
		Assert.Equal("help dialog: page 3", Line(theScene, "help"));
		// The button for the page being shown is left out of the usable list.
		Assert.Equal("usable: CloseButton PageButton1 PageButton2 PageButton4", Line(theScene, "usable"));
		theScene.Run("click Close");
		theScene.Run("wait 1.5");
		Assert.Null(Line(theScene, "help"));
		Assert.Equal("usable: StartButton PrefsButton HelpButton QuitButton", Line(theScene, "usable"));
	}
}
