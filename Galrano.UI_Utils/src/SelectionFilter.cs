/*
 * Collapses selection-change notices: OnEventFired sets this instance's flag, and FireEvent raises
 * the static event once and clears the flag. Because the event is static, a handler registered
 * through any SelectionFilter runs whenever any instance fires.
 */
using System.Windows.Forms;

using Galrano.Interfaces;

namespace Galrano.UI_Utils
{
	public class SelectionFilter : IEventFilter
	{
		static event EventFilterHandler onSelectionChanged;

		bool eventFired;

		public SelectionFilter()
		{
			eventFired = false;
		}

		public void RegisterEventHandler(EventFilterHandler handler)
		{
			if (handler != null)
			{
				onSelectionChanged += new EventFilterHandler(handler);
			}
		}
	
		public void OnEventFired()
		{
			eventFired = true;
		}

		public void FireEvent()
		{
			if (eventFired)
			{
				if (onSelectionChanged != null)
				{
					onSelectionChanged();
				}
				eventFired = false;
			}
		}

	}
}
