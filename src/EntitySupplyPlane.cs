public class EntitySupplyPlane : Entity
{
}
