/// <summary>
/// An Entity subtype with no members, so it keeps Entity's update behaviour.
/// </summary>
public class EntityCar : Entity
{
}
