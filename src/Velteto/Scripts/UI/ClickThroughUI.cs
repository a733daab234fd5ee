/*
 * Graphic that never accepts raycasts, so clicks pass through it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
public class ClickThroughUI : Graphic {

    public override bool Raycast (Vector2 sp, Camera eventCamera)
    {
        return false;
    }
}
