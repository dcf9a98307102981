/*
 * Drives the menu around the game field. It enables the buttons once the opening fade closes, then
 * starts, aborts or clears games, opens the settings and help dialogs, and quits. Each command
 * runs a coroutine that disables buttons, waits briefly and then acts. The matching callback from
 * the field or a dialog re-enables the buttons and returns to STANDBY. Coroutines are started by
 * name, so renaming a sequence method breaks it without a compile error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GameMasterController : MonoBehaviour {

    public GameFieldController  itsGameField;
    public DialogManager        itsPrefsDialog;
    public DialogManager        itsHelpDialog;
    public UiButtonSwitcher     itsStartButton;
    public UiButtonSwitcher     itsPrefsButton;
    public UiButtonSwitcher     itsHelpButton;
    public UiButtonSwitcher     itsQuitButton;
    public OpeningFader         itsOpeningFader;

    private enum enumMasterPhase {
        INIT,
        OPENING,
        STANDBY,
        RUN,
        DIALOG,
        ENDING,
        QUIT,
    }
    private enumMasterPhase itsPhase;

    /// <summary>
    /// [Unity] 初期化処理
    /// </summary>
    private void Awake() {
        // Wired in Awake so every callback exists before a fade, dialog or game can report back.
        itsGameField.SetDelegate(GameEnded);
        itsPrefsDialog.SetDelegate(DialogClosed);
        itsHelpDialog.SetDelegate(DialogClosed);
        itsOpeningFader.SetDelegate(FaderClosed);
    }

    /// <summary>
    /// [Coroutine] オープニングシーケンス
    /// </summary>
    private IEnumerator OpeningSequence() {
        yield return new WaitForSeconds(0.1f);
        GetComponent<MouseClickDispatcher>().SetActive(true);
        itsStartButton.SetInteractable(true);
        itsPrefsButton.SetInteractable(true);
        itsHelpButton.SetInteractable(true);
	itsQuitButton.SetInteractable(true);
        itsPhase = enumMasterPhase.STANDBY;
    }

    /// <summary>
    /// [DelegateFrom-UiButtonSwitcher] ゲームスタート
    /// </summary>
    public void CommandStart() {
        // Accepted only in STANDBY, so extra clicks during a game never start a second one.
        if (itsPhase == enumMasterPhase.STANDBY) {
            itsPhase = enumMasterPhase.RUN;
            StartCoroutine("GameStartSequence");
        }
    }
    /// <summary>
    /// [Coroutine] ゲームスタートシーケンス
    /// </summary>
    private IEnumerator GameStartSequence() {
        yield return null;
        // Waiting one frame lets the click finish first. The quit button stays enabled so a
        // running game can still be aborted.
        itsStartButton.SetInteractable(false);
        itsPrefsButton.SetInteractable(false);
        itsHelpButton.SetInteractable(false);
        yield return new WaitForSeconds(0.1f);
        itsGameField.GameClear();
        yield return new WaitForSeconds(0.1f);
        // The field's own start sequence calls GameClear again before play begins.
        itsGameField.GameStart();
    }

    /// <summary>
    /// [DelegateFrom-UiButtonSwitcher] Prefsダイアログ表示
    /// </summary>
    public void CommandPrefs() {
        StartCoroutine("PrefsSequence");
    }
    /// <summary>
    /// [Coroutine] Prefsシーケンス
    /// </summary>
    private IEnumerator PrefsSequence() {
        yield return null;
        itsStartButton.SetInteractable(false);
        itsPrefsButton.SetInteractable(false);
        itsHelpButton.SetInteractable(false);
        // All four buttons are disabled while a dialog is open; DialogClosed re-enables all four.
        itsQuitButton.SetInteractable(false);
        yield return new WaitForSeconds(0.1f);
        itsPrefsDialog.OpenDialog();
    }

    /// <summary>
    /// [DelegateFrom-UiButtonSwitcher] Helpダイアログ表示
    /// </summary>
    public void CommandHelp() {
        StartCoroutine("HelpSequence");
    }
    /// <summary>
    /// [Coroutine] Helpシーケンス
    /// </summary>
    private IEnumerator HelpSequence() {
        yield return null;
        itsStartButton.SetInteractable(false);
        itsPrefsButton.SetInteractable(false);
        itsHelpButton.SetInteractable(false);
        itsQuitButton.SetInteractable(false);
        yield return new WaitForSeconds(0.1f);
        itsHelpDialog.OpenDialog();
    }

    /// <summary>
    /// [DelegateFrom-UiButtonSwitcher] ゲーム終了
    /// </summary>
    public void CommandQuit() {
        GetComponent<MouseClickDispatcher>().SetActive(true);
        // Aborting also turns off the field's mouse input; outside a game the field is only
        // cleared.
        if (itsPhase == enumMasterPhase.RUN) {
            itsGameField.GameAbort();
        } else {
            itsGameField.GameClear();
        }
        itsPhase = enumMasterPhase.ENDING;
        StartCoroutine("QuitSequence");
    }
    /// <summary>
    /// [Coroutine] ゲーム終了シーケンス
    /// </summary>
    private IEnumerator QuitSequence() {
        yield return null;
        itsStartButton.SetInteractable(false);
        itsPrefsButton.SetInteractable(false);
        itsHelpButton.SetInteractable(false);
	itsQuitButton.SetInteractable(false);
        yield return new WaitForSeconds(0.5f);
        itsPhase = enumMasterPhase.QUIT;
        // Application.Quit does nothing in the editor, so a message is printed there instead.
        if (Application.isEditor) {
            print("QUIT");
        } else {
            Application.Quit();
        }
    }

    /// <summary>
    /// [DelegateFrom-Field] ゲームの終了
    /// </summary>
    private void GameEnded() {
        // Quit is left alone because the start sequence never disabled it.
        itsStartButton.SetInteractable(true);
        itsPrefsButton.SetInteractable(true);
        itsHelpButton.SetInteractable(true);
        itsPhase = enumMasterPhase.STANDBY;
    }

    /// <summary>
    /// [DelegateFrom-Dialog] ダイアログが閉じた
    /// </summary>
    private void DialogClosed() {
        itsStartButton.SetInteractable(true);
        itsPrefsButton.SetInteractable(true);
        itsHelpButton.SetInteractable(true);
	itsQuitButton.SetInteractable(true);
        itsPhase = enumMasterPhase.STANDBY;
    }

    /// <summary>
    /// [DelegateFrom-Fader] クロージング終了
    /// </summary>
    private void FaderClosed() {
        itsPhase = enumMasterPhase.OPENING;
        StartCoroutine("OpeningSequence");
    }

}
