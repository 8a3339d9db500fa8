/*
 * Offsets a UI graphic's depth by the depth of a SortOrderOverrideCanvas on its canvas.
 */
using UnityEngine;
using UnityEngine.UI;



public static class SortOrderOverrideCanvasExtensions
{
    public static int realDepth(this Graphic graphic)
    {
        var overrideCanvas = graphic.canvas.GetComponent<SortOrderOverrideCanvas>();

        // Negative depths pass through unchanged; for example, override depth 100 and graphic
        // depth 3 give 103.
        if (graphic.depth >= 0 && overrideCanvas != null)
        {
            return overrideCanvas.depth + graphic.depth;
        }
        else
        {
            return graphic.depth;
        }
    }
}
