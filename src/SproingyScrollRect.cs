using UnityEngine.UI;

/// <summary>
/// The game's scroll list. Its springy overscroll is the engine's drag feel, which has no part
/// here; the game only sets its position.
/// </summary>
public class SproingyScrollRect : ScrollRect
{
}
