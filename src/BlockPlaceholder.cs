/// <summary>
/// Fills an id that no block of blocks.xml has taken.
/// </summary>
public class BlockPlaceholder : Block
{
}
