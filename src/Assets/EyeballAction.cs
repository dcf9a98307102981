/*
 * Animates one eyeball through a fixed series of moves and reports each arrival through static
 * callbacks that every instance shares. The controller must call EyeballsSetup once before any
 * eyeball is created, because Awake already reads the shared sprite array. After that, the
 * controller drives each eyeball with EyeballEntry, EyeballReady, EyeballSlide, EyeballCue,
 * EyeballFall and EyeballExit; each of these only sets a speed, a limit and a phase. Update
 * advances the active phase. On arrival it switches to the next resting phase and raises the
 * matching callback with this eyeball's id and, where relevant, its column or grid cell.
 */
using UnityEngine;

public class EyeballAction : MonoBehaviour {
    
    private Transform       itsTransform;
    private SpriteRenderer  itsRenderer;
    private int             itsId;
    private Vector3         itsBasePosition;
    private float           itsMoveSpeed;
    private float           itsMoveLimit;
    /// <summary>
    /// Grid cell where the eyeball came to rest, as row times ten plus column, or -1 while it is
    /// not on the field. It is returned through the exit callback so the listener knows which cell
    /// to clear.
    /// </summary>
    private int             itsStopPosition = -1;
    /// <summary>
    /// Column under the eyeball while it moves left: the floor of x, capped at 9. So x from 12 down
    /// to 9 gives 9, and x 3.7 gives 3.
    /// </summary>
    private int             itsFallIndex;
    /// <summary>
    /// Shrink stage for FadeOut: 1 shrinks with the current sprite, 2 shrinks after the sprite
    /// swap, and 3 is finished. The value 0 set on entry is not handled by FadeOut.
    /// </summary>
    private int             itsFadeLevel = 3;
    private readonly Vector3 itsBaseScale = new Vector3(1f, 1f, 1f);
    private readonly Vector3 itsShrinkSpeed = new Vector3(5f, 5f, 5f);
    private Vector3         itsScale;
    
    private enum enumEyeballDirection { UP, RIGHT, DOWN, LEFT };
    private enumEyeballDirection itsDirection;
    
    private enum enumEyeballPhase {
        INIT,
        STANDBY,
        ENTRY1,  ENTRY2, READY1,  READY2,  SLIDE1,  SLIDE2,  FALL,   STOP,  EXIT,
    }
    private enumEyeballPhase itsPhase;

    private static readonly Vector3 itsEntryPoint = new Vector3(12f, 11f, 0f);
    private static Sprite[] itsSprites;
    /// <summary>
    /// These are shared by all instances, so every eyeball reports to one listener; they stay null
    /// until EyeballsSetup assigns them.
    /// </summary>
    private static System.Action<int>      itsEntryStopSignal;
    private static System.Action<int>      itsReadyStopSignal;
    private static System.Action<int, int> itsSlideStopSignal;
    private static System.Action<int, int> itsFallStopSignal;
    private static System.Action<int, int> itsExitDoneSignal;


    private void Awake() {
        itsTransform = transform;
        itsRenderer = GetComponent<SpriteRenderer>();
        itsRenderer.sprite = itsSprites[4];
        itsBasePosition = itsTransform.localPosition;
        itsPhase = enumEyeballPhase.STANDBY;
    }

    private void Update() {
        // Only the moving phases are handled here. STANDBY, ENTRY2, READY2, SLIDE2 and STOP are
        // resting states that wait for the next outside call.
        switch (itsPhase) {
            case enumEyeballPhase.ENTRY1:
                if (MoveLeft()) {
                    itsPhase = enumEyeballPhase.ENTRY2;
                    itsEntryStopSignal(itsId);
                }
                break;
            case enumEyeballPhase.READY1:
                if (MoveLeft()) {
                    itsPhase = enumEyeballPhase.READY2;
                    itsReadyStopSignal(itsId);
                }
                break;
            case enumEyeballPhase.SLIDE1:
                if (MoveLeft()) {
                    itsPhase = enumEyeballPhase.SLIDE2;
                    // The limit is a whole column from 0 to 9: either the one chosen by
                    // EyeballCue, or 0 if no cue came.
                    itsSlideStopSignal(itsId, (int)itsMoveLimit);
                }
                break;
            case enumEyeballPhase.FALL:
                if (MoveDown()) {
                    itsPhase = enumEyeballPhase.STOP;
                    // For example, landing on row 2 at x 3.0 gives cell 23. The slide clamped x to
                    // a whole number, so rounding recovers the column exactly.
                    itsStopPosition = (int)itsMoveLimit * 10 + Mathf.RoundToInt(itsTransform.localPosition.x);
                    itsFallStopSignal(itsId, itsStopPosition);
                }
                break;
            case enumEyeballPhase.EXIT:
                if (FadeOut()) {
                    itsPhase = enumEyeballPhase.STANDBY;
                    // The cell is reported before it is reset, so an eyeball removed before
                    // landing reports -1.
                    itsExitDoneSignal(itsId, itsStopPosition);
                    itsStopPosition = -1;
                }
                break;
        }
    }

    private bool MoveLeft() {
        bool    retStop = false;
        Vector3 stPosition = itsTransform.localPosition;
        float   stPositionX = stPosition.x - itsMoveSpeed * Time.deltaTime;
        // Clamping stops the eyeball exactly on the limit instead of overshooting it on a long
        // frame.
        if (stPositionX < itsMoveLimit) {
            stPositionX = itsMoveLimit;
            retStop = true;
        }
        stPosition.x = stPositionX;
        itsTransform.localPosition = stPosition;
        // This is updated on every left move, including entry and ready, so RefFallIndex always
        // gives the current column.
        itsFallIndex = Mathf.Min(Mathf.FloorToInt(stPositionX), 9);
        return retStop;
    }

    private bool MoveDown() {
        bool    retStop = false;
        Vector3 stPosition = itsTransform.localPosition;
        // Speed grows by 50 per second each second, starting from the value set in EyeballFall, so
        // the drop accelerates.
        itsMoveSpeed += 50f * Time.deltaTime;
        float   stPositionY = stPosition.y - itsMoveSpeed * Time.deltaTime;
        if (stPositionY < itsMoveLimit) {
            stPositionY = itsMoveLimit;
            retStop = true;
        }
        stPosition.y = stPositionY;
        itsTransform.localPosition = stPosition;
        return retStop;
    }

    private bool FadeOut() {
        bool retFinish = false;
        // From scale 1 at 5 per second, stage 1 lasts about 0.1 seconds until scale 0.5, and stage
        // 2 lasts about 0.08 seconds more until 0.1.
        itsScale -= itsShrinkSpeed * Time.deltaTime;
        switch (itsFadeLevel) {
            case 1:
                if (0.5f < itsScale.x) {
                    itsTransform.localScale = itsScale;
                } else {
                    // The frame that crosses the threshold does not apply its scale. The next
                    // frame continues from the already reduced value.
                    itsRenderer.sprite = itsSprites[4];
                    itsFadeLevel = 2;
                }
                break;
            case 2:
                if (0.1f < itsScale.x) {
                    itsTransform.localScale = itsScale;
                } else {
                    // Restores the pooled resting place and full size so the object can be reused
                    // for a later entry.
                    itsTransform.localPosition = itsBasePosition;
                    itsTransform.localScale = itsBaseScale;
                    itsFadeLevel = 3;
                    retFinish = true;
                }
                break;
        }
        return retFinish;
    }

    /// <summary>
    /// ゲームスタートによりEyeballを右端から入場させる
    /// </summary>
    /// <param name="theDirection">眼球の方向</param>
    public void EyeballEntry(int theDirection) {
        itsDirection = (enumEyeballDirection)theDirection;
        // Direction values 0 to 3 double as sprite indices.
        itsRenderer.sprite = itsSprites[(int)itsDirection];
        itsTransform.localPosition = itsEntryPoint;
        itsMoveSpeed = 2f;
        // Entry runs from x 12 to 11, and EyeballReady then continues to 10. Both moves run at 2
        // per second, so each takes half a second.
        itsMoveLimit = 11f;
        itsFadeLevel = 0;
        itsPhase = enumEyeballPhase.ENTRY1;
    }
    
    /// <summary>
    /// 入場後に配球位置まで移動
    /// </summary>
    public void EyeballReady() {
        itsMoveSpeed = 2f;
        itsMoveLimit = 10f;
        itsPhase = enumEyeballPhase.READY1;
    }
        
    /// <summary>
    /// プレイ軸上へ移動
    /// </summary>
    public void EyeballSlide(float theSpeedRate) {
        // Speed rises by a factor of 1.2 per unit of rate: rate 0 gives 2, and rate 1 gives 2.4.
        itsMoveSpeed = 2f * Mathf.Pow(1.2f, theSpeedRate);
        itsMoveLimit = 0f;
        itsPhase = enumEyeballPhase.SLIDE1;
    }
    
    /// <summary>
    /// キューにより落下
    /// </summary>
    public void EyeballCue() {
        // Raises the stop limit from 0 to the floor of the current x. Because that floor is never
        // above x, the eyeball keeps moving left until it reaches that whole-number column.
        itsMoveLimit = itsFallIndex;
    }

    /// <summary>
    /// 落下させる
    /// </summary>
    /// <param name="theFallLimit">停止位置</param>
    public void EyeballFall(int theFallLimit) {
        // Used both for the player's drop and for settling after removals; speed restarts at 5
        // each time.
        itsMoveSpeed = 5f;
        itsMoveLimit = theFallLimit;
        itsPhase = enumEyeballPhase.FALL;
    }

    /// <summary>
    /// 消えさせる
    /// </summary>
    public void EyeballExit() {
        // Ignored while idle or already exiting, so repeated calls never restart the shrink.
        if (itsPhase != enumEyeballPhase.STANDBY && itsPhase != enumEyeballPhase.EXIT) {
            itsScale = itsBaseScale;
            itsFadeLevel = 1;
            itsPhase = enumEyeballPhase.EXIT;
        }
    }

    /// <summary>
    /// 作業中の確認
    /// </summary>
    public bool GetBusy() {
        return !(itsPhase == enumEyeballPhase.STANDBY);
    }

    /// <summary>
    /// 存在の確認
    /// </summary>
    public bool GetPresence() {
        // True from ENTRY1 through STOP. An eyeball that is shrinking counts as busy but not
        // present.
        return itsPhase < enumEyeballPhase.EXIT && enumEyeballPhase.STANDBY < itsPhase;
    }

    /// <summary>
    /// 移動した量を返す
    /// </summary>
    public int RefFallIndex() {
        return itsFallIndex;
    }

    /// <summary>
    /// 眼球の方向を返す
    /// </summary>
    public int RefDirection() {
        return (int)itsDirection;
    }

    /// <summary>
    /// 配列IDの設定
    /// </summary>
    /// <param name="theId">配列ID</param>
    public void SetId(int theId) {
        itsId = theId;
    }

    /// <summary>
    /// [static]眼球のセットアップ
    /// </summary>
    public static void EyeballsSetup(
            System.Action<int>      theEntryStop,
            System.Action<int>      theReadyStop,
            System.Action<int, int> theSlideStop,
            System.Action<int, int> theFallStop,
            System.Action<int, int> theExitDone
    ) {
        itsEntryStopSignal = theEntryStop;
        itsReadyStopSignal = theReadyStop;
        itsSlideStopSignal = theSlideStop;
        itsFallStopSignal = theFallStop;
        itsExitDoneSignal = theExitDone;
        // The array is indexed 0 to 4: 0 to 3 by direction, and 4 for the idle and shrunk state.
        itsSprites = GameSpriteProvider.GetEyeball();
    }
    
}
