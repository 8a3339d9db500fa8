using UnityEngine;

/// <summary>
/// Offsets the depth of the graphics under its canvas (see SortOrderOverrideCanvasExtensions).
/// </summary>
public class SortOrderOverrideCanvas : MonoBehaviour
{
	public int depth;
}
