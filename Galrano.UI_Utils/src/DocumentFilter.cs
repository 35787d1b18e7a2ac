/*
 * Collapses document-change notices: OnEventFired only sets a per-instance flag, and FireEvent
 * raises the event once and clears that flag. The event is static, so handlers registered through
 * any instance are shared by all of them.
 */
using System.Windows.Forms;

using Galrano.Interfaces;

namespace Galrano.UI_Utils
{
	public class DocumentFilter : IEventFilter
	{
		static event EventFilterHandler onDocumentChanged;

		bool eventFired;

		public DocumentFilter()
		{
			eventFired = false;
		}

		public void RegisterEventHandler(EventFilterHandler handler)
		{
			if (handler != null)
			{
				onDocumentChanged += new EventFilterHandler(handler);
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
				if (onDocumentChanged != null)
				{
					onDocumentChanged();
				}
				eventFired = false;
			}
		}
	}
}
