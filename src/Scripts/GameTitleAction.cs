/*
 * Puts the title sprite on this renderer, then after 0.1 s tints it blue and shows the app version
 * through MessageManager. After five more seconds it clears the message and removes this
 * component.
 */
using UnityEngine;
using System.Collections;

public class GameTitleAction : MonoBehaviour
{
	SpriteRenderer itsRenderer;

	//==========================================================

	void Start()
	{
		itsRenderer = GetComponent<SpriteRenderer>();
		itsRenderer.sprite = GameSpriteProvider.GetTitle();

		StartCoroutine(StartSequence());
	}

	IEnumerator StartSequence()
	{
		yield return new WaitForSeconds(0.1f);

		itsRenderer.color = new Color(0.0f, 0.0f, 1.0f);

		MessageManager.ShowMessage("ver. " + Application.version);

		yield return new WaitForSeconds(5.0f);

		MessageManager.ShowMessage("");
		Destroy(this);
	}
}
