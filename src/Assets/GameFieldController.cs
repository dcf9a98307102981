/*
 * Runs the board of a falling-eyeball puzzle. A pool of 105 eyeball objects feeds in from the
 * right, one at a time, through entry, ready and slide stages. A click or a Fire press fixes the
 * column, and the eyeball drops onto an 11-row by 10-column grid stored as row times ten plus
 * column, with row 0 at the bottom. Eyeballs report arrivals through the callbacks registered in
 * Awake, and those callbacks advance the field phase: landed cells watched from three sides are
 * removed, removals chain to eyeballs that faced them, columns settle, and the grid is retested.
 * itsFallCount and itsTestCount hold the drops and removals still in flight, and each stage
 * continues only when its counter reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameFieldController : MonoBehaviour {

    public GameObject   itsEyeballPrefab;
    public MouseCueProbe itsMouseProbe;
    public FallGuideMotor itsFallGuide;
    public ResultAction itsResultDisp;
    public ScoreManager itsScoreManager;
    public UiImageBar   itsSpeedDisplay;

    /// <summary>
    /// Pool index equals the id passed to SetId, which the callbacks use to look eyeballs up.
    /// </summary>
    private EyeballAction[] itsEyeballs = new EyeballAction[105];
    /// <summary>
    /// Landed eyeballs indexed by cell: 11 rows of 10 columns. Null means the cell is empty.
    /// </summary>
    private EyeballAction[] itsFieldEyeball = new EyeballAction[110];
    private EyeballAction   itsEntryEyeball;
    private EyeballAction   itsReadyEyeball;
    private EyeballAction   itsSlideEyeball;
    /// <summary>
    /// True when a new entrant may be spawned. It is cleared on spawn and set again when that
    /// eyeball reaches its entry stop. It starts true so that the first slide phase spawns at once.
    /// </summary>
    private bool            itsEntryFlag = true;
    private int             itsFallCount;
    private int             itsTestCount;
    private int             itsNextEyeball;
    private int             itsNextDirection;
    private int             itsClusterCount;
    /// <summary>
    /// Landings and removals are counted per frame and turned into a single sound call each in
    /// Update.
    /// </summary>
    private int             itsStopCount;
    private int             itsExitCount;
    /// <summary>
    /// Set when a round of removals has fully finished; TurnEnd turns it into one cluster
    /// increment.
    /// </summary>
    private bool            itsExitFlag;

    private enum enumFieldPhase {
        INIT,
        STANDBY,
        START,
        SLIDE,
        FALL,
        TEST,
        END,
    }
    private enumFieldPhase  itsPhase;

    private System.Action   itsGameEndSignal;


    private void Awake() {
        Transform   stParent = transform.Find("Eyeballs");
        // Pool objects are laid out in a row 1 unit apart, starting 1.5 left of and 3 below the
        // Eyeballs parent.
        Vector3     stPosition = stParent.position + new Vector3(-1.5f, -3f, 0f);
        // Must run before the Instantiate loop, because each new eyeball's Awake reads the sprite
        // array loaded here.
        EyeballAction.EyeballsSetup(
            EyeballEntryStopped,
            EyeballReadyStopped,
            EyeballSlideStopped,
            EyeballFallStopped,
            EyeballExitDone
        );
        {
            GameObject  stObject;
            for (int i = 0; i < 105; ++i) {
                stObject = Instantiate(itsEyeballPrefab, stPosition + new Vector3(1f * i, 0f, 0f), Quaternion.identity);
                stObject.name = "Eyeball" + i.ToString("D3");
                stObject.transform.parent = stParent;
                itsEyeballs[i] = stObject.GetComponent<EyeballAction>();
                itsEyeballs[i].SetId(i);
            }
        }
        itsMouseProbe.SetDelegate(MouseClicked);
        itsResultDisp.SetDelegate(ResultHide);
        itsPhase = enumFieldPhase.STANDBY;
    }

    private void Update() {
        if (itsPhase == enumFieldPhase.SLIDE) {
            // The checks go from the front of the queue backwards. One frame can therefore promote
            // ready to slide, entry to ready, and spawn a new entrant.
            if (!itsSlideEyeball && itsReadyEyeball) {
                // The speed rate grows by 0.1 per cluster, so 10 clusters give rate 1.
                itsReadyEyeball.EyeballSlide(itsClusterCount * 0.1f);
                itsSlideEyeball = itsReadyEyeball;
                itsReadyEyeball = null;
            }
            if (!itsReadyEyeball && itsEntryEyeball) {
                itsEntryEyeball.EyeballReady();
                itsEntryEyeball = null;
            }
            if (!itsEntryEyeball && itsEntryFlag) {
                itsEyeballs[GetNextEyeball()].EyeballEntry(itsNextDirection);
                // Integer Random.Range gives r from 1 to 7, so the direction advances by r divided
                // by 2, rounded down, modulo 4. It stays the same only when r is 1; turns of 1, 2
                // or 3 steps are each twice as likely. For example, direction 2 with r 5 gives
                // (4+5)/2 = 4, and 4 mod 4 = 0.
                itsNextDirection = (itsNextDirection * 2 + Random.Range(1, 8)) / 2 % 4;
                itsEntryFlag = false;
            }
            if (itsSlideEyeball) {
                itsFallGuide.SetPosition(itsSlideEyeball.RefFallIndex());
            }
            if (Input.GetButtonDown("Fire") && itsSlideEyeball) {
                itsSlideEyeball.EyeballCue();
            }
        }
        // Batching means several landings in one frame trigger a single call carrying their count.
        if (0 < itsStopCount) {
            AudioClipPlayer.PlayFall(itsStopCount);
            itsStopCount = 0;
        }
        if (0 < itsExitCount) {
            AudioClipPlayer.PlayEyeball(itsExitCount);
            itsExitCount = 0;
        }
    }

    /// <summary>
    /// [private] Eyeball配列内から次の空きを検索して返す
    /// </summary>
    private int GetNextEyeball() {
        // Round-robin cursor. If the cursor slot is busy, the next 104 slots are scanned with
        // wraparound and the first idle one is taken. The cursor then moves past the returned
        // slot.
        if (itsEyeballs[itsNextEyeball].GetBusy()) {
            for (int i = 1; i < 105; ++i) {
                int stIndex = (itsNextEyeball + i) % 105;
                if (!itsEyeballs[stIndex].GetBusy()) {
                    itsNextEyeball = stIndex;
                    break;
                }
            }
        }
        int retValue = itsNextEyeball;
        itsNextEyeball = (itsNextEyeball + 1) % 105;
        return retValue;
    }

    /// <summary>
    /// [Action] ゲームスタート
    /// </summary>
    public void GameStart() {
        itsPhase = enumFieldPhase.START;
        // Started by name, so renaming GameStartSequence breaks this without a compile error.
        StartCoroutine("GameStartSequence");
    }
    private IEnumerator GameStartSequence() {
        yield return null;
        itsScoreManager.GameStart();
        GameClear();
        yield return new WaitForSeconds(0.1f);
        itsSpeedDisplay.SetValue(1);
        itsMouseProbe.SetActive(true);
        itsPhase = enumFieldPhase.SLIDE;
    }
    
    /// <summary>
    /// [Action] ゲームフィールドの初期化
    /// </summary>
    public void GameClear() {
        for (int i = 0; i < 105; ++i) {
            // EyeballExit ignores idle eyeballs. The exit callbacks arrive later and, outside
            // TEST, only clear the reported cell.
            itsEyeballs[i].EyeballExit();
        }
        for (int i = 0; i < 110; ++i) {
            itsFieldEyeball[i] = null;
        }
        itsEntryEyeball = null;
        itsReadyEyeball = null;
        itsSlideEyeball = null;
        itsEntryFlag = true;
        itsFallCount = 0;
        itsTestCount = 0;
        itsNextEyeball = 0;
        itsNextDirection = Random.Range(0, 4);
        itsClusterCount = 0;
        itsExitFlag = false;
        itsSpeedDisplay.SetValue(0);
        // -2 is the same value set when a slide ends, while no eyeball is sliding.
        itsFallGuide.SetPosition(-2);
    }

    /// <summary>
    /// [Action] ゲーム中断
    /// </summary>
    public void GameAbort() {
        itsMouseProbe.SetActive(false);
        GameClear();
        itsPhase = enumFieldPhase.STANDBY;
    }

    /// <summary>
    /// [DelegateFrom-MouseCueProbe] 鼠クリックに呼ばれる
    /// </summary>
    private void MouseClicked() {
        if (itsPhase == enumFieldPhase.SLIDE && itsSlideEyeball) {
            itsSlideEyeball.EyeballCue();
        }
    }

    /// <summary>
    /// [Delegate-From-Eyeball] 出現位置到着通知
    /// </summary>
    private void EyeballEntryStopped(int theId) {
        itsEntryEyeball = itsEyeballs[theId];
        itsEntryFlag = true;
    }

    /// <summary>
    /// [Delegate-From-Eyeball] 配球位置到着通知
    /// </summary>
    private void EyeballReadyStopped(int theId) {
        itsReadyEyeball = itsEyeballs[theId];
    }

    /// <summary>
    /// [Delegate-From-Eyeball] Axis上の移動完了通知
    /// </summary>
    private void EyeballSlideStopped(int theId, int thePosition) {
        int     stFallTo = 0;

        // Clicks stay off until TurnEnd switches them back on.
        itsMouseProbe.SetActive(false);
        itsFallGuide.SetPosition(-2);
        // Scans the column from the top row down. The first occupied row i puts the landing on row
        // i+1; an empty column gives row 0. For example, column 3 with rows 0 and 1 filled finds
        // cell 13 and lands on row 2.
        for (int i = 10; 0 <= i; --i) {
            if (itsFieldEyeball[i * 10 + thePosition]) {
                stFallTo = i + 1;
                break;
            }
        }
        itsSlideEyeball.EyeballFall(stFallTo);
        // The in-flight count is raised before the fall, so EyeballFallStopped can tell when the
        // last falling eyeball has landed.
        itsFallCount++;
        itsSlideEyeball = null;
        itsPhase = enumFieldPhase.FALL;
    }

    /// <summary>
    /// [Delegate-From-Eyeball] 落下完了通知
    /// </summary>
    private void EyeballFallStopped(int theId, int thePosition) {
        // A cell is written only on landing; TestFalls clears the old cell when it starts a drop.
        itsFieldEyeball[thePosition] = itsEyeballs[theId];
        ++itsStopCount;
        if (--itsFallCount < 1) {
            bool    stTesteFlag = false;
            // In FALL only the player's drop has landed, so only that cell and its left, right and
            // lower neighbours can gain a new watcher.
            if (itsPhase == enumFieldPhase.FALL) {
                int     stPositionX = thePosition % 10;
                int     stPositionY = thePosition / 10;
                stTesteFlag |= TestEyes(thePosition);
                if (0 < stPositionX) {
                    stTesteFlag |= TestEyes(thePosition - 1);
                }
                if (stPositionX < 9) {
                    stTesteFlag |= TestEyes(thePosition + 1);
                }
                if (0 < stPositionY) {
                    stTesteFlag |= TestEyes(thePosition - 10);
                }
                if (stTesteFlag) {
                    itsPhase = enumFieldPhase.TEST;
                } else {
                    TurnEnd();
                }
            } else {
                // Otherwise the drops came from TestFalls after removals, so every occupied cell
                // is tested from the bottom up.
                int     stBottom = 0;
                for (int i = 0; i < 110; ++i) {
                    if (itsFieldEyeball[i]) {
                        stTesteFlag |= TestEyes(i);
                        stBottom = i;
                    } else if (stBottom + 10 < i) {
                        break;
                    }
                }
                // If any removal started, the phase stays TEST and EyeballExitDone carries the
                // turn on.
                if (!stTesteFlag) {
                    TurnEnd();
                }
            }
        }
    }

    /// <summary>
    /// [private] 眼球内の並びを調査(boolで返しておかないと眼球が弾けない)
    /// </summary>
    /// <param name="thePosition">配列インデックス</param>
    /// <returns>処理の成否</returns>
    private bool TestEyes(int thePosition) {
        bool    stTestFlag = false;
        if (itsFieldEyeball[thePosition]) {
            EyeballAction   stEyeball;
            int stPositionX = thePosition % 10;
            int stPositionY = thePosition / 10;
            // Counts neighbours facing this cell: the left one facing right (1), the right one
            // facing left (3), the lower one facing up (0), and the upper one facing down (2).
            int stConnect = 0;
            if (0 < stPositionX) {
                stEyeball = itsFieldEyeball[thePosition - 1];
                if (stEyeball && stEyeball.RefDirection() == 1) ++stConnect;
            }
            if (stPositionX < 9) {
                stEyeball = itsFieldEyeball[thePosition + 1];
                if (stEyeball && stEyeball.RefDirection() == 3) ++stConnect;
            }
            if (0 < stPositionY) {
                stEyeball = itsFieldEyeball[thePosition - 10];
                if (stEyeball && stEyeball.RefDirection() == 0) ++stConnect;
            }
            // Row 10 has no row above, which keeps the index within 0 to 109.
            if (stPositionY < 10) {
                stEyeball = itsFieldEyeball[thePosition + 10];
                if (stEyeball && stEyeball.RefDirection() == 2) ++stConnect;
            }
            // For example, cell 23 is removed when 22 faces right, 24 faces left and 13 faces up.
            if (3 <= stConnect) {
                itsFieldEyeball[thePosition].EyeballExit();
                itsTestCount++;
                itsExitCount++;
                stTestFlag = true;
            }
        }
        return stTestFlag;
    }

    /// <summary>
    /// [Delegate-From-Eyeball] 消去終了通知
    /// </summary>
    private void EyeballExitDone(int theId, int thePosition) {
        // A position of -1 means the eyeball never landed, so there is no cell to clear.
        if (0 <= thePosition) {
            itsFieldEyeball[thePosition] = null;
            if (itsPhase == enumFieldPhase.TEST) {
                itsScoreManager.CountEyeball();
                // Chained removals are added to itsTestCount before the decrement below, so the
                // whole chain finishes before columns settle.
                ChainEyes(thePosition);
                if (--itsTestCount < 1) {
                    itsExitFlag = true;
                    // If TestFalls started drops, EyeballFallStopped retests the grid once they
                    // land; otherwise the turn ends here.
                    if (!TestFalls()) {
                        TurnEnd();
                    }
                }
            }
        }
    }

    /// <summary>
    /// [private] 次のゲームステップへの移行
    /// </summary>
    private void TurnEnd() {
        bool    stFlag = false;
        if (itsExitFlag) {
            itsClusterCount++;
            // Integer division: clusters 0 to 9 show 1, and 10 to 19 show 2.
            itsSpeedDisplay.SetValue(1 + itsClusterCount / 10);
            itsExitFlag = false;
        }
        // Any eyeball in row 10, cells 100 to 109, ends the game.
        for (int i = 100; i < 110; ++i) {
            if (itsFieldEyeball[i]) {
                stFlag = true;
                break;
            }
        }
        if (stFlag) {
            itsPhase = enumFieldPhase.END;
            itsSpeedDisplay.SetValue(0);
            itsResultDisp.ShowResult();
        } else {
            itsPhase = enumFieldPhase.SLIDE;
            itsMouseProbe.SetActive(true);
        }
        itsScoreManager.GameStep(stFlag);
    }

    /// <summary>
    /// [Delegate-From-Result] リザルト表示が消えた
    /// </summary>
    private void ResultHide() {
        itsGameEndSignal();
    }

    /// <summary>
    /// [private] 向き合う隣接Eyeballの連鎖削除
    /// </summary>
    private void ChainEyes(int thePosition) {
        EyeballAction   stEyeball;
        int stPositionX = thePosition % 10;
        int stPositionY = thePosition / 10;
        if (0 < stPositionX) {
            stEyeball = itsFieldEyeball[thePosition - 1];
            // GetPresence skips eyeballs already exiting, so each removal is counted once in
            // itsTestCount.
            if (stEyeball && stEyeball.RefDirection() == 1 && stEyeball.GetPresence()) {
                stEyeball.EyeballExit();
                itsTestCount++;
                itsExitCount++;
            }
        }
        if (stPositionX < 9) {
            stEyeball = itsFieldEyeball[thePosition + 1];
            if (stEyeball && stEyeball.RefDirection() == 3 && stEyeball.GetPresence()) {
                stEyeball.EyeballExit();
                itsTestCount++;
                itsExitCount++;
            }
        }
        if (0 < stPositionY) {
            stEyeball = itsFieldEyeball[thePosition - 10];
            if (stEyeball && stEyeball.RefDirection() == 0 && stEyeball.GetPresence()) {
                stEyeball.EyeballExit();
                itsTestCount++;
                itsExitCount++;
            }
        }
        if (stPositionY < 10) {
            stEyeball = itsFieldEyeball[thePosition + 10];
            if (stEyeball && stEyeball.RefDirection() == 2 && stEyeball.GetPresence()) {
                stEyeball.EyeballExit();
                itsTestCount++;
                itsExitCount++;
            }
        }
    }

    /// <summary>
    /// [private] 眼球が消されたので落とす
    /// </summary>
    private bool TestFalls() {
        int     j;
        int     p;
        EyeballAction   stEyeball;
        bool    stDropFlag = false;
        // For each column, j is the next free row from the bottom. Each eyeball found above j
        // drops to j, and its cell stays empty until it lands. For example, in column 4 with rows
        // 0 and 3 filled, row 0 stays and row 3 drops to row 1, recorded as cell 14 on landing.
        for (int i = 0; i < 10; ++i) {
            j = 0;
            for (int k = 0; k < 11; ++k) {
                p = i + k * 10;
                stEyeball = itsFieldEyeball[p];
                if (stEyeball) {
                    if (j < k) {
                        stEyeball.EyeballFall(j);
                        itsFallCount++;
                        itsFieldEyeball[p] = null;
                        stDropFlag = true;
                    }
                    ++j;
                }
            }
        }
        return stDropFlag;
    }

    public void SetDelegate(System.Action theGameEndSignal) {
        itsGameEndSignal = theGameEndSignal;
    }

}
