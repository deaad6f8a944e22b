/// <summary>
/// The light around a block that the renderer, the engine's part, draws it with.
/// </summary>
public class LightingAround
{
}
