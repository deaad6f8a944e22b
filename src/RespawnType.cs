public enum RespawnType
{
}
