/*
 * Slides this object horizontally to an integer column, touching the transform only when the
 * column changes.
 */
using UnityEngine;

public class FallGuideMotor : MonoBehaviour {

    Transform   itsTransform;
    Vector3     itsPosition;
    int         itsPositionX;

    void Awake() {
        itsTransform = transform;
        itsPosition = itsTransform.localPosition;
        itsPositionX = -2;
    }

    public void SetPosition(int theValue) {
        if (theValue != itsPositionX) {
            itsPositionX = theValue;
            // Column 0 sits at local x -5.5, column 11 at 5.5.
            itsPosition.x = (itsPositionX - 5.5f);
            itsTransform.localPosition = itsPosition;
        }
    }

}
