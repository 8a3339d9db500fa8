using UnityEngine;
using UnityEngine.UI;



public static class SortOrderOverrideCanvasExtensions
{
    public static int realDepth(this Graphic graphic)
    {
        var soo = graphic.canvas.GetComponent<SortOrderOverrideCanvas>();

        // With offset 100, depth 3 gives 103; negative depths skip the offset.
        if (graphic.depth >= 0 && soo != null)
        {
            return soo.depth + graphic.depth;
        }
        else
        {
            return graphic.depth;
        }
    }
}
