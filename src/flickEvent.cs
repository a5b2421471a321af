/// <summary>
/// Carries only a flick direction of TouchManager's flickDir type.
/// </summary>
public class flickEvent
{
	public TouchManager.flickDir dir;
}
