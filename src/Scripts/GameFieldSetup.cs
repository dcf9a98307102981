/*
 * Puts field frame sprites from GameSpriteProvider onto named child renderers under "FieldFrame"
 * and sets each one's size. It also sets the "ResultDisp" sprite and then removes itself, since
 * the work is needed only once. The sizes are in world units and change the drawn shape only when
 * a renderer uses a sliced or tiled draw mode.
 */
using UnityEngine;

public class GameFieldSetup : MonoBehaviour
{
	Sprite[] itsFieldParts;
	Transform itsFieldFrame;

	//==========================================================

	void Awake()
	{
		itsFieldParts = GameSpriteProvider.GetFieldParts();
		itsFieldFrame = transform.Find("FieldFrame");

		SetSprite("Frame01", 0, new Vector2(1.5f, 1.5f));
		SetSprite("Frame02", 2, new Vector2(12.0f, 1.5f));
		SetSprite("Frame03", 3, new Vector2(1.5f, 1.5f));
		SetSprite("Frame04", 7, new Vector2(1.5f, 1.0f));
		SetSprite("Frame05", 11, new Vector2(1.5f, 11.0f));
		SetSprite("Frame06", 10, new Vector2(2.0f, 11.0f));
		SetSprite("Frame07", 14, new Vector2(3.5f, 1.5f));
		SetSprite("Frame08", 13, new Vector2(10.0f, 1.5f));
		SetSprite("Frame09", 12, new Vector2(1.5f, 1.5f));
		SetSprite("Frame10", 8, new Vector2(1.5f, 12.0f));
		SetSprite("OverLine", 15, new Vector2(10.5f, 0.21875f));
		SetSprite("FallGuide", 5, new Vector2(1.0f, 12.5f));

		transform.Find("ResultDisp").GetComponent<SpriteRenderer>().sprite = GameSpriteProvider.GetResult();

		// Destroying only this component leaves the GameObject and its configured renderers in
		// place.
		Destroy(this);
	}

	void SetSprite(string theFrame, int theIndex, Vector2 theSize)
	{
		// A missing child name or renderer throws here, because Find returns null.
		SpriteRenderer theRenderer = itsFieldFrame.Find(theFrame).GetComponent<SpriteRenderer>();
		theRenderer.sprite = itsFieldParts[theIndex];
		theRenderer.size = theSize;
	}
}
