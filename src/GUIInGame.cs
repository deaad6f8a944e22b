public class GUIInGame
{
}
