/*
 * Shows the plane sprite on this Image at full alpha, waits half a second, then fades it out at
 * four alpha units per second, about a quarter second. It then calls the fade-end callback and
 * destroys its GameObject; the callback must be set before then.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OpeningFader : MonoBehaviour
{
	Image itsImage;
	Color itsColor;
	float itsAlpha = 1.0f;

	System.Action itsFadeEndSignal;

	void Awake()
	{
		itsImage = GetComponent<Image>();
		itsImage.sprite = DialogSpriteProvider.GetPlane();
		itsColor = itsImage.color;
		itsColor.a = itsAlpha;
		itsImage.color = itsColor;
	}

	void Start()
	{
		StartCoroutine("OpeningSequence");
	}

	IEnumerator OpeningSequence()
	{
		yield return new WaitForSeconds(0.5f);

		while (0 < itsAlpha)
		{
			yield return null;
			itsAlpha -= 4.0f * Time.deltaTime;
			// The last step can push alpha below zero; Max clamps only the value that is shown.
			itsColor.a = Mathf.Max(itsAlpha, 0);
			itsImage.color = itsColor;
		}

		yield return null;

		itsFadeEndSignal();

		yield return null;

		Destroy(gameObject);
	}

	//=============================

	public void SetDelegate(System.Action theFadeEndSignal)
	{
		itsFadeEndSignal = theFadeEndSignal;
	}
}
