/// <summary>
/// How a block is placed.
/// </summary>
public class BlockPlacement
{
}
