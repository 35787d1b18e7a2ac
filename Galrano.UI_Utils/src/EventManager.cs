/*
 * Keeps IEventFilter objects under string keys and fires one of them by key or all at once; each
 * filter decides for itself whether anything is raised.
 */
using System.Collections;
using System.Windows.Forms;

using Galrano.Interfaces;

namespace Galrano.UI_Utils
{
	public class EventManager : IEventManager
	{
		private Hashtable eventFilters	= null;

		public EventManager()
		{
			eventFilters= new Hashtable();
		}

		public bool AddEventFilter(string key, IEventFilter filter)
		{
			// Returns false and leaves the table unchanged when the key or filter is null or the
			// key is already taken.
			if ( (filter != null) && (key != null) && (!eventFilters.ContainsKey(key)) )
			{
				eventFilters.Add(key, filter);
				return true;				
			}
			return false;
		}

		public IEventFilter GetEventFilter(string key)
		{
			if ((key != null) && (eventFilters.ContainsKey(key)))
			{
				return (IEventFilter)eventFilters[key];
			}
			return null;
		}

		public void FireEvents()
		{
			// Hashtable order is not defined, so the filters fire in no fixed order.
			foreach(IEventFilter eventFilter in eventFilters.Values)
			{
				eventFilter.FireEvent();				
			}
		}

		public void FireEvent(string key)
		{
			if ((key != null) && (eventFilters.ContainsKey(key)))
			{
				IEventFilter eventFilter = (IEventFilter)eventFilters[key];
				eventFilter.FireEvent();	
			}
		}
	}
}
