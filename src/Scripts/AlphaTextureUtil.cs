/*
 * Builds a new RGBA32 texture that is solid white, with each pixel's alpha set to one minus the
 * red channel of the matching source pixel, so dark source areas come out opaque.
 */
using UnityEngine;

public class AlphaTextureUtil
{
	public static Texture2D MakeWhiteTexture(Texture2D theAlphaTexture)
	{
		int theWidth = theAlphaTexture.width;
		int theHeight = theAlphaTexture.height;
		Texture2D theNewTexture = new Texture2D(theWidth, theHeight, TextureFormat.RGBA32, false);
		Color theReferedColor;
		Color theColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		for (int y = 0; y < theHeight; y++)
		{
			for (int x = 0; x < theWidth; x++)
			{
				theReferedColor = theAlphaTexture.GetPixel(x, y);
				// Only red is read: a source red of 0.2 gives alpha 0.8, and green and blue never
				// matter.
				theColor.a = 1.0f - theReferedColor.r;
				theNewTexture.SetPixel(x, y, theColor);
			}
		}
		theNewTexture.Apply();
		return theNewTexture;
	}
}
