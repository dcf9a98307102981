/*
 * Cuts the dialog UI sprites out of one base texture in Awake and keeps them in static fields, so
 * setup scripts reach them through static getters without a reference to this component. Until
 * this Awake has run, the single-sprite getters return null and the arrays hold nulls. Every
 * sprite uses a centred pivot at 200 pixels per unit; the frame, plane, line and first slider
 * sprites also carry borders for stretching.
 */
using UnityEngine;

public class DialogSpriteProvider : MonoBehaviour
{
	public Texture2D itsBaseTexture;

	/// <summary>
	/// Layout: indices 0 to 3 are 60x60 cells, 4 to 19 are four groups of four 128x60 cells, and 20
	/// to 23 are 80x48 cells.
	/// </summary>
	static Sprite[] itsUiButtons = new Sprite[6 * 4];
	static Sprite[] itsToggle = new Sprite[2];
	static Sprite[] itsSlider = new Sprite[3];
	static Sprite[] itsPrefsLabel = new Sprite[3];
	static Sprite itsFrame;
	static Sprite itsLine;
	static Sprite itsPlane;

	//==================================================================

	void Awake()
	{
		Vector2 theCenter = new Vector2(0.5f, 0.5f);
		float thePixelsPerUnit = 200.0f;
		SpriteMeshType theMeshType = SpriteMeshType.FullRect;

		Rect theRect;

		for (int y = 0; y < 4; y++)
		{
			// Rect y counts up from the texture's bottom, so each row steps down 64 pixels: y=0
			// sits at 450 and y=3 at 258.
			theRect = new Rect(450.0f, 450 - y * 64, 60.0f, 60.0f);
			itsUiButtons[y] = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType);

			for (int x = 0; x < 4; x++)
			{
				theRect = new Rect(x * 128.0f, 194 - y * 64, 128.0f, 60.0f);
				// Each column group keeps its four rows together: x=1, y=2 lands at index
				// (1+1)*4+2 = 10.
				itsUiButtons[(x + 1) * 4 + y] = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType);
			}

			theRect = new Rect(280.0f, 456 - y * 64, 80.0f, 48.0f);
			itsUiButtons[20 + y] = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType);
		}

		theRect = new Rect(4.0f, 260.0f, 32.0f, 32.0f);
		itsToggle[0] = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType);

		theRect = new Rect(52.0f, 268.0f, 16.0f, 16.0f);
		itsToggle[1] = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType);

		// Border order is left, bottom, right, top in pixels; 9 on each side of a 36-pixel cell
		// leaves an 18-pixel middle to stretch.
		Vector4 theBorder = new Vector4(9.0f, 9.0f, 9.0f, 9.0f);
		theRect = new Rect(82.0f, 258.0f, 36.0f, 36.0f);
		itsSlider[0] = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType, theBorder);
		// Slots 0 and 1 hold the same sprite object.
		itsSlider[1] = itsSlider[0];
		theRect = new Rect(124.0f, 260.0f, 32, 32.0f);
		itsSlider[2] = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType);

		theRect = new Rect(2.0f, 322, 252, 60);
		itsPrefsLabel[0] = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType);
		theRect = new Rect(2.0f, 450, 252, 60);
		itsPrefsLabel[1] = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType);
		theRect = new Rect(2.0f, 386, 124, 60);
		itsPrefsLabel[2] = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType);

		theBorder = new Vector4(16.0f, 16.0f, 16.0f, 16.0f);
		theRect = new Rect(386.0f, 386.0f, 60.0f, 60.0f);
		itsFrame = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType, theBorder);
		theRect = new Rect(386.0f, 322.0f, 60.0f, 60.0f);
		itsPlane = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType, theBorder);
		// With borders only on the left and right, horizontal stretching keeps the ends and
		// stretches only the middle.
		theBorder = new Vector4(16.0f, 0.0f, 16.0f, 0.0f);
		theRect = new Rect(386.0f, 450.0f, 60.0f, 60.0f);
		itsLine = Sprite.Create(itsBaseTexture, theRect, theCenter, thePixelsPerUnit, 0, theMeshType, theBorder);
	}

	//==================================================================

	public static Sprite[] GetUiButtons()
	{
		return itsUiButtons;
	}

	public static Sprite[] GetUiToggle()
	{
		return itsToggle;
	}

	public static Sprite[] GetUiSlider()
	{
		return itsSlider;
	}

	public static Sprite[] GetPrefsLabel()
	{
		return itsPrefsLabel;
	}

	public static Sprite GetFrame()
	{
		return itsFrame;
	}

	public static Sprite GetLine()
	{
		return itsLine;
	}

	public static Sprite GetPlane()
	{
		return itsPlane;
	}
}
