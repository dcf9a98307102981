/*
 * Turns an alpha mask texture into a white texture through AlphaTextureUtil. It then cuts four
 * 480x400 help page sprites and one 660x200 preferences help sprite from it and keeps them in
 * static fields. These hold nulls until this Awake has run.
 */
using UnityEngine;

public class HelpSpriteProvider : MonoBehaviour
{
	public Texture2D itsAlphaTexture;
	Texture2D itsBaseTexture;
	static Sprite[] itsHelpContents = new Sprite[4];
	static Sprite itsPrefsHelp;

	void Awake()
	{
		Vector2 theCenter = new Vector2(0.5f, 0.5f);
		float thePixelsPerUnit = 100.0f;
		SpriteMeshType theMeshType = SpriteMeshType.FullRect;

		itsBaseTexture = AlphaTextureUtil.MakeWhiteTexture(itsAlphaTexture);

		for (int x = 0; x < 2; x++)
		{
			for (int y = 0; y < 2; y++)
			{
				// Pages are numbered across, then down: x=1, y=0 gives index 1 at rect (480, 624),
				// and y=1 moves 400 pixels down to 224.
				int theIndex = y * 2 + x;
				Rect theRect = new Rect(x * 480.0f, 624 - y * 400, 480.0f, 400.0f);
				itsHelpContents[theIndex] = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType);
			}
		}
		{
			Rect theRect = new Rect(0.0f, 0.0f, 660.0f, 200.0f);
			itsPrefsHelp = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType);
		}
	}

	//=============================

	public static Sprite[] GetHelpContents()
	{
		return itsHelpContents;
	}

	public static Sprite GetPrefsHelp()
	{
		return itsPrefsHelp;
	}
}
