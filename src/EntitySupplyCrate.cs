public class EntitySupplyCrate : Entity
{
}
