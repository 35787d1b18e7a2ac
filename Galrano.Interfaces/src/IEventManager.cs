/*
 * Contract for a registry of IEventFilter objects keyed by string, which fires one filter or all
 * of them.
 */
namespace Galrano.Interfaces 
{
	public interface IEventManager
	{
		bool AddEventFilter(string key, IEventFilter filter);
		IEventFilter GetEventFilter(string key);
        void FireEvents();
		void FireEvent(string key);
	} 
}
