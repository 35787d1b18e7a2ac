/*
 * Collapses tab-selection notices: repeated OnEventFired calls only set a per-instance flag, and
 * the next FireEvent raises the static event once and resets the flag. Handlers registered through
 * any instance are shared by every TabSelectionFilter.
 */
using System.Windows.Forms;

using Galrano.Interfaces;

namespace Galrano.UI_Utils
{
	public class TabSelectionFilter : IEventFilter
	{
		static event EventFilterHandler onTabSelectionChanged;

		bool eventFired;

		public TabSelectionFilter()
		{
			eventFired = false;
		}

		public void RegisterEventHandler(EventFilterHandler handler)
		{
			if (handler != null)
			{
				onTabSelectionChanged += new EventFilterHandler(handler);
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
				if (onTabSelectionChanged != null)
				{
					onTabSelectionChanged();
				}
				eventFired = false;
			}
		}

	}
}
