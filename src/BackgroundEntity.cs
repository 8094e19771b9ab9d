/// <summary>
/// Marks a background object so BackgroundManager can find it with GetComponent after instantiating
/// it.
/// </summary>
public class BackgroundEntity : GameEntity
{
}
