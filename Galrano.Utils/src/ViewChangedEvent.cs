using Galrano.Interfaces;

namespace Galrano.Utils
{
	/// <summary>
	/// Singleton class view changed event
	/// </summary>
	public sealed class ViewChangedEvent
	{
		#region declarations & constructors
		/// <summary>
		/// Created lazily on the first call to Instance() and kept for the life of the process;
		/// there is no lock around creation.
		/// </summary>
		private static ViewChangedEvent theInstance = null;
		private event ZoomChange OnZoomChanged;
		private ViewChangedEvent()
		{
		}
		#endregion

		#region public methods
		/// <summary>
		/// returns the only instance of this class
		/// </summary>
		public static ViewChangedEvent Instance()
		{
			if (theInstance == null)
			{
				theInstance = new ViewChangedEvent();
			}
			return theInstance;
		}

		/// <summary>
		/// fires the event for zoom changed
		/// </summary>
		public void FireZoomEvent()
		{
			// The event is null until a handler is registered, so firing with no listeners does
			// nothing.
			if (OnZoomChanged != null)
			{
				OnZoomChanged();
			}
		}
		

		/// <summary>
		/// registers an event handler for zoom changed
		/// </summary>
		public void RegisterEventHandler(ZoomChange handler)
		{
			// Handlers are never removed, so registering the same handler twice makes it run twice
			// per FireZoomEvent.
			OnZoomChanged += new ZoomChange(handler);
		}
		#endregion
	}
}
