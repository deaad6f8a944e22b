/// <summary>
/// A type the entity class list can name; adds nothing to EntityAlive.
/// </summary>
public class EntityAnimalStag : EntityAlive
{
}
