/// <summary>
/// A list control of the debug windows; the start point's properties window keeps two that it does
/// not draw.
/// </summary>
public class GUICompList
{
}
