/// <summary>
/// Contract for objects that react to an event given only by its name.
/// </summary>
public interface IEventHandler
{
	void HandleEvent(string eventName);
}
