/// <summary>
/// An empty interface, so implementers need to provide no members.
/// </summary>
public interface IChunk
{
}
