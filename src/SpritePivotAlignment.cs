/*
 * Infers a sprite's pivot alignment by adding a BoxCollider2D to the object and reading the sign
 * of the collider's offset on each axis.
 */
using UnityEngine;

public static class SpritePivotAlignment
{
    public static SpriteAlignment GetSpriteAlignment(GameObject SpriteObject)
    {
        var collider = SpriteObject.AddComponent<BoxCollider2D>();

        var offsetX = collider.offset.x;
        var offsetY = collider.offset.y;

        // An offset right of and below the origin means the box hangs down and right from the
        // pivot, so the pivot is its top left; the other cases mirror this, and zero on an axis
        // means centred.
        if ((offsetX > 0) && (offsetY < 0)) { return SpriteAlignment.TopLeft; }
        if ((offsetX < 0) && (offsetY < 0)) { return SpriteAlignment.TopRight; }
        if ((offsetX == 0) && (offsetY < 0)) { return SpriteAlignment.TopCenter; }
        if ((offsetX > 0) && (offsetY == 0)) { return SpriteAlignment.LeftCenter; }
        if ((offsetX < 0) && (offsetY == 0)) { return SpriteAlignment.RightCenter; }
        if ((offsetX > 0) && (offsetY > 0)) { return SpriteAlignment.BottomLeft; }
        if ((offsetX < 0) && (offsetY > 0)) { return SpriteAlignment.BottomRight; }
        if ((offsetX == 0) && (offsetY > 0)) { return SpriteAlignment.BottomCenter; }
        if ((offsetX == 0) && (offsetY == 0)) { return SpriteAlignment.Center; }
        else { return SpriteAlignment.Custom; }
    }
}
