/*
 * Holds the current score and a ten-entry record table, highest first, saved through
 * UserDataManager as ten 20-bit fields in 25 bytes. Each GameStep adds the square of the eyeballs
 * counted beyond three since the last step. When a game ends with a positive score, RecordSequence
 * moves it into the table, shifts lower entries down, saves, and makes the entry blink.
 */
using UnityEngine;
using System.Collections;

public class ScoreManager : MonoBehaviour
{
	public NumberDisplay[] itsRecordDisplay = new NumberDisplay[10];
	public UserDataManager itsDataFile;
	public NumberDisplay itsScoreDisplay;
	int[] itsRecord = new int[10];
	int itsScore;
	int itsEyeballCount;

	void Start()
	{
		// Missing data, or any length other than 25 bytes, resets all ten records to zero.
		byte[] theData = itsDataFile.ReadBytes();
		if (theData == null)
		{
			for (int i = 0; i < 10; i++)
				itsRecord[i] = 0;
		}
		else if (theData.Length != 25)
		{
			for (int i = 0; i < 10; i++)
				itsRecord[i] = 0;
		}
		else
		{
			for (int i = 0; i < 10; i++)
				itsRecord[i] = BitArreyUtil.GetInt(theData, i * 20, 20);
		}

		StartCoroutine("StartSequence");
	}

	IEnumerator StartSequence()
	{
		yield return new WaitForSeconds(0.1f);

		itsScoreDisplay.SetValue(0);
		for (int i = 0; i < 10; i++)
		{
			// Zero marks an empty slot, so its display is left as it is.
			if (0 < itsRecord[i])
				itsRecordDisplay[i].SetValue(itsRecord[i]);
		}
	}

	//=============================

	public void GameStart()
	{
		itsScore = 0;
		itsEyeballCount = 0;
		itsScoreDisplay.SetValue(itsScore);
	}

	public void CountEyeball()
	{
		itsEyeballCount++;
	}

	public void GameStep(bool theEndFlag)
	{
		if (3 < itsEyeballCount)
		{
			// Seven counted gives (7-3)^2 = 16 points; three or fewer add nothing.
			itsScore = Mathf.Min(itsScore + ((itsEyeballCount - 3) * (itsEyeballCount - 3)), 999999);
			itsScoreDisplay.SetValue(itsScore);
		}
		if (theEndFlag && 0 < itsScore)
		{
			StartCoroutine("RecordSequence");
		}
		itsEyeballCount = 0;
	}

	IEnumerator RecordSequence()
	{
		int theRecordRank = 10;

		yield return null;

		for (int i = 0; i < 10; i++)
		{
			// A score equal to an existing record just makes that entry blink, and the table and
			// file stay unchanged.
			if (itsRecord[i] == itsScore)
			{
				theRecordRank = i;
				break;
			}
		}

		if (theRecordRank < 10)
		{
			itsRecordDisplay[theRecordRank].Blink(7);
		}
		else
		{
			// Walks up from slot 9 while the score beats each entry. Each beaten entry moves down
			// one slot, and slot 9's old value drops off. With records 50, 30, 10 and zeros, a
			// score of 20 rises to slot 2, 10 moves to slot 3, and 30 stops the loop.
			for (int i = 9; 0 <= i; i--)
			{
				if (itsRecord[i] >= itsScore) break;
				if (i < 9)
				{
					itsRecord[i + 1] = itsRecord[i];
					if (itsRecord[i] != 0)
						itsRecordDisplay[i + 1].SetValue(itsRecord[i + 1]);
				}
				theRecordRank = i;
				bool theRefSwitch = 0 < itsRecord[i];
				itsRecord[i] = itsScore;
				itsRecordDisplay[i].ResetValue();
				// Pauses only when a real record was pushed down, so passing empty slots takes no
				// time.
				if (theRefSwitch)
					yield return new WaitForSeconds(0.1f);
			}

			// Stays 10 when the score does not beat slot 9, and then nothing is saved or shown.
			if (theRecordRank < 10)
			{
				byte[] theData = new byte[25];
				for (int i = 0; i < 10; i++)
				{
					BitArreyUtil.SetInt(theData, i * 20, 20, itsRecord[i]);
				}
				itsDataFile.WriteBytes(theData);

				yield return new WaitForSeconds(0.2f);

				// The new entry's display was reset during the shift and gets its value only after
				// the save and a short pause.
				itsRecordDisplay[theRecordRank].SetValue(itsScore);
				itsRecordDisplay[theRecordRank].Blink(7);
			}
		}
	}
}
