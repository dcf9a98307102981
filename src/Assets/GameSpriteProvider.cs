/*
 * Cuts one base texture into sprites once in Awake and hands them out through static getters, so
 * the arrays hold only nulls until Awake has run. Rectangles are texture pixels measured from the
 * bottom-left corner, and every sprite uses a centre pivot, 64 pixels per unit except one, and a
 * full-rect mesh. The getters return the shared arrays themselves, so a caller that changes an
 * element changes it for every caller.
 */
using UnityEngine;

public class GameSpriteProvider : MonoBehaviour {

    public Texture2D    itsBaseTexture;
    private static Sprite[]    itsEyeball = new Sprite[5];
    private static Sprite[]    itsFieldParts = new Sprite[16];
    private static Sprite[]    itsUiButtons = new Sprite[16];
    private static Sprite[]    itsUiDigits = new Sprite[12];
    private static Sprite[]    itsScoreLabel = new Sprite[2];
    private static Sprite      itsTitle;
    private static Sprite      itsSpeedMark;
    private static Sprite      itsResult;

    
    private void Awake() {
        const float pixelPerUnit = 64f;
        Vector2     stPivot = new Vector2(0.5f, 0.5f);
        SpriteMeshType stMeshType = SpriteMeshType.FullRect;
        Vector4     stBorder;
        Rect        stRect;
        // Four 60x60 cells in a row at y 194, with a 64-pixel stride and a 2-pixel inset; cell 2
        // starts at x 130.
        for (int i = 0; i < 4; ++i) {
            stRect = new Rect(2f + i * 64, 194f, 60f, 60f);
            itsEyeball[i] = Sprite.Create(itsBaseTexture, stRect, stPivot, pixelPerUnit, 0, stMeshType);
        }
        stRect = new Rect(66f, 162, 28f, 28f);
        // Halving pixels per unit makes this 28-pixel image draw at the world size of a 56-pixel
        // one, close to the 60-pixel cells.
        itsEyeball[4] = Sprite.Create(itsBaseTexture, stRect, stPivot, pixelPerUnit*0.5f, 0, stMeshType);
        // Six-pixel borders on each side let these 14-pixel tiles stretch with fixed corners when
        // drawn sliced.
        stBorder = new Vector4(6f, 6f, 6f, 6f);
        for (int y = 0; y < 4; ++y) {
            for (int x = 0; x < 4; ++x) {
                // Row-major: tile j is column j % 4, row j / 4, rows running down from y 177; j 6
                // sits at (33, 161).
                int j = y * 4 + x;
                stRect = new Rect((1 + x * 16), 177 - y * 16, 14f, 14f);
                itsFieldParts[j] = Sprite.Create(itsBaseTexture, stRect, stPivot, pixelPerUnit, 0, stMeshType, stBorder);
            }
        }
        for (int x = 0; x < 4; ++x) {
            for (int y = 0; y < 4; ++y) {
                // Column-major, unlike the field parts: j 5 is column 1, row 1, at (322, 130).
                int j = x * 4 + y;
                stRect = new Rect(258 + x * 64, 194 - y * 64, 60f, 60f);
                itsUiButtons[j] = Sprite.Create(itsBaseTexture, stRect, stPivot, pixelPerUnit, 0, stMeshType);
            }
        }
        for (int x = 0; x < 12; ++x) {
            // Twelve 20x28 glyphs packed edge to edge with no gaps along y 98.
            stRect = new Rect(x * 20, 98, 20f, 28f);
            itsUiDigits[x] = Sprite.Create(itsBaseTexture, stRect, stPivot, pixelPerUnit, 0, stMeshType);
        }
        stRect = new Rect(2, 66, 60f, 28f);
        itsScoreLabel[0] = Sprite.Create(itsBaseTexture, stRect, stPivot, pixelPerUnit, 0, stMeshType);
        stRect = new Rect(66, 66, 60f, 28f);
        itsScoreLabel[1] = Sprite.Create(itsBaseTexture, stRect, stPivot, pixelPerUnit, 0, stMeshType);
        stRect = new Rect(2f, 2f, 188f, 60f);
        itsTitle = Sprite.Create(itsBaseTexture, stRect, stPivot, pixelPerUnit, 0, stMeshType);
        stRect = new Rect(65f, 129f, 14f, 14f);
        itsSpeedMark = Sprite.Create(itsBaseTexture, stRect, stPivot, pixelPerUnit, 0, stMeshType);
        stRect = new Rect(130f, 130f, 124f, 60f);
        itsResult = Sprite.Create(itsBaseTexture, stRect, stPivot, pixelPerUnit, 0, stMeshType);
    }

    public static Sprite[] GetEyeball() {
        return itsEyeball;
    }

    public static Sprite[] GetFieldParts() {
        return itsFieldParts;
    }

    public static Sprite[] GetUiButtons() {
        return itsUiButtons;
    }

    public static Sprite[] GetUiDigits() {
        return itsUiDigits;
    }

    public static Sprite[] GetScoreLabel() {
        return itsScoreLabel;
    }

    public static Sprite GetTitle() {
        return itsTitle;
    }

    public static Sprite GetSpeedMark() {
        return itsSpeedMark;
    }

    public static Sprite GetResult() {
        return itsResult;
    }
    
}
