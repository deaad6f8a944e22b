/// <summary>
/// EntityAlive subtype with no members; EntityZombie builds its walking on it.
/// </summary>
public class EntityEnemy : EntityAlive
{
}
