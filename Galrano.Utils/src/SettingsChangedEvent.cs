namespace Galrano.Utils
{
	/// <summary>
	/// Singleton class settings changed event
	/// </summary>
	public sealed class SettingsChangedEvent
	{
		#region declarations & constructors
		/// <summary>
		/// Created lazily on the first call to Instance() and kept for the life of the process;
		/// there is no lock around creation.
		/// </summary>
		private static SettingsChangedEvent theInstance = null;
		private event SettingsChange OnSettingsChanged;
		private SettingsChangedEvent()
		{
		}
		#endregion

		#region public methods
		/// <summary>
		/// returns the only instance of this class
		/// </summary>
		public static SettingsChangedEvent Instance()
		{
			if (theInstance == null)
			{
				theInstance = new SettingsChangedEvent();
			}
			return theInstance;
		}

		/// <summary>
		/// fires the event for settings changed
		/// </summary>
		public void FireEvent()
		{
			// The event is null until a handler is registered, so firing with no listeners does
			// nothing.
			if (OnSettingsChanged != null)
			{
				OnSettingsChanged();
			}
		}
		

		/// <summary>
		/// registers an eventhandler for settings changed
		/// </summary>
		public void RegisterEventHandler(SettingsChange handler)
		{
			// Handlers are never removed, so registering the same handler twice makes it run twice
			// per FireEvent.
			OnSettingsChanged += new SettingsChange(handler);
		}
		#endregion
	}
}
