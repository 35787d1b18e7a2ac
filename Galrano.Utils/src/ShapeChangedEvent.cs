using Galrano.Interfaces;

namespace Galrano.Utils
{
	/// <summary>
	/// Singleton class For shape changed events
	/// </summary>
	public sealed class ShapeChangedEvent
	{
		#region declarations & constructors
		/// <summary>
		/// Created lazily on the first call to Instance() and kept for the life of the process;
		/// there is no lock around creation.
		/// </summary>
		private static ShapeChangedEvent theInstance = null;
		private event ShapeChange OnShapeChanged;
		private ShapeChangedEvent()
		{
		}
		#endregion

		#region public methods
		/// <summary>
		/// returns the only instance of this class.
		/// </summary>
		public static ShapeChangedEvent Instance()
		{
			if (theInstance == null)
			{
				theInstance = new ShapeChangedEvent();
			}
			return theInstance;
		}

		/// <summary>
		/// fires the event for shape changed
		/// </summary>
		public void FireEvent()
		{
			// The event is null until a handler is registered, so firing with no listeners does
			// nothing.
			if (OnShapeChanged != null)
			{
				OnShapeChanged();
			}
		}
		

		/// <summary>
		/// registers an event handler for shape change
		/// </summary>
		public void RegisterEventHandler(ShapeChange handler)
		{
			// Handlers are never removed, so registering the same handler twice makes it run twice
			// per FireEvent.
			OnShapeChanged += new ShapeChange(handler);
		}
		#endregion
	}
}
