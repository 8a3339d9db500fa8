using UnityEngine.UI;

/// <summary>
/// A graphic that draws nothing, so a tap on an object without art still lands on it.
/// </summary>
public class Touchable : Graphic
{
}
