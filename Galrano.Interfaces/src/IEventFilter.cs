/*
 * Contract for one event source that IEventManager stores under a string key.
 */
namespace Galrano.Interfaces
{
	public interface IEventFilter
	{
		void RegisterEventHandler(EventFilterHandler handler);
        void OnEventFired();
        void FireEvent();
	}
}
