public class EntityZombie : EntityAlive
{
}
