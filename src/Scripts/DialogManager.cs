/*
 * Opens and closes a dialog behind a mask image. The mask fades in, the dialog canvas is shown or
 * hidden while the mask is fully opaque, and then the mask fades out. The open and close callbacks
 * from the two-argument SetDelegate run while the mask is opaque. The closed callback from the
 * one-argument overload runs after the mask is gone. All three are invoked without a null check,
 * so they must be set before a sequence reaches them. The close button is turned off at the start
 * of closing and turned back on only at the end of opening.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DialogManager : MonoBehaviour
{
	public GameObject itsMask;
	GameObject itsCanvas;
	Transform itsPanel;
	UiButtonSwitcher itsCloseButton;
	Image itsMaskImage;
	Color itsMaskColor;

	System.Action itsOpenDialogSignal;
	System.Action itsCloseDialogSignal;
	System.Action itsDialogClosedSignal;

	void Awake()
	{
		// Awake depends on the hierarchy: the first child is the canvas, and its first child is
		// the panel holding "CloseButton". The mask must have a "DialogMaskImage" child.
		itsCanvas = transform.GetChild(0).gameObject;
		itsPanel = itsCanvas.transform.GetChild(0);
		itsCloseButton = itsPanel.Find("CloseButton").GetComponent<UiButtonSwitcher>();
		itsMaskImage = itsMask.transform.Find("DialogMaskImage").GetComponent<Image>();
		// The image's own color is kept so the fades change only its alpha.
		itsMaskColor = itsMaskImage.color;
	}

	public void OpenDialog()
	{
		// Started by name, this returns at once while the sequence runs over the following frames.
		StartCoroutine("OpenDialogSequence");
	}

	IEnumerator OpenDialogSequence()
	{
		float theMaskAlpha = 0;
		yield return null;				//レイアウトの完了を待つ

		itsMaskColor.a = theMaskAlpha;
		itsMaskImage.color = itsMaskColor;
		itsMask.SetActive(true);		//光らせ開始

		while (theMaskAlpha < 1)		//マスク挿入　光る
		{
			// Alpha rises at 2 per second, so each fade takes about half a second whatever the
			// frame rate.
			theMaskAlpha += 2.0f * Time.deltaTime;
			itsMaskColor.a = (theMaskAlpha < 1.0f) ? theMaskAlpha : 1.0f;
			itsMaskImage.color = itsMaskColor;
			yield return null;
		}
		theMaskAlpha = 1;

		yield return new WaitForSeconds(0.1f);

		itsCanvas.SetActive(true);			//ダイアログ表示
		itsOpenDialogSignal();

		yield return new WaitForSeconds(0.1f);

		while (0 < theMaskAlpha)		//マスク解除　光るのを止める
		{
			theMaskAlpha -= 2.0f * Time.deltaTime;
			itsMaskColor.a = (0 < theMaskAlpha) ? theMaskAlpha : 0;
			itsMaskImage.color = itsMaskColor;
			yield return null;
		}
		itsMask.SetActive(false);

		yield return null;			//レイアウトの完了を待つ（重要）

		// The close button becomes clickable only after the mask is hidden and layout has settled.
		itsCloseButton.SetInteractable(true);
	}

	public void CloseDialog()
	{
		StartCoroutine("CloseDialogSequence");
	}

	IEnumerator CloseDialogSequence()
	{
		float theMaskAlpha = 0;
		yield return null;				//レイアウトの完了を待つ

		itsCloseButton.SetInteractable(false);

		itsMaskColor.a = theMaskAlpha;
		itsMaskImage.color = itsMaskColor;
		itsMask.SetActive(true);

		while (theMaskAlpha < 1)		//マスク挿入　光る
		{
			theMaskAlpha += 2.0f * Time.deltaTime;
			itsMaskColor.a = (theMaskAlpha < 1.0f) ? theMaskAlpha : 1.0f;
			itsMaskImage.color = itsMaskColor;
			yield return null;
		}

		theMaskAlpha = 1;

		yield return new WaitForSeconds(0.1f);

		// The close callback runs before the canvas is hidden, while the panel is still active.
		itsCloseDialogSignal();
		itsCanvas.SetActive(false);

		yield return new WaitForSeconds(0.1f);

		while (0 < theMaskAlpha)		//マスク解除　光るのを止める
		{
			theMaskAlpha -= 2.0f * Time.deltaTime;
			itsMaskColor.a = (0 < theMaskAlpha) ? theMaskAlpha : 0;
			itsMaskImage.color = itsMaskColor;
			yield return null;
		}
		itsMask.SetActive(false);

		yield return null;

		// Runs only once the mask is fully hidden and a frame has passed.
		itsDialogClosedSignal();
	}

	public void SetDelegate(System.Action theOpenSignal, System.Action theCloseSignal)
	{
		itsOpenDialogSignal = theOpenSignal;
		itsCloseDialogSignal = theCloseSignal;
	}

	public void SetDelegate(System.Action theClosedSignal)
	{
		itsDialogClosedSignal = theClosedSignal;
	}
}
