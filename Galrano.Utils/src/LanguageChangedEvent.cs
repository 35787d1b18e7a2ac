namespace Galrano.Utils
{
	/// <summary>
	/// singleton calss LanguageChangedEvent
	/// </summary>
	public sealed class LanguageChangedEvent
	{
		#region declarations & constructors
		/// <summary>
		/// Created lazily on the first call to Instance() and kept for the life of the process;
		/// there is no lock around creation.
		/// </summary>
		private static LanguageChangedEvent theInstance = null;
		private event LanguageChange OnLanguageChanged;
		private LanguageChangedEvent()
		{
		}
		#endregion

		#region public methods
		/// <summary>
		/// returns the only instance of this class
		/// </summary>
		public static LanguageChangedEvent Instance()
		{
			if (theInstance == null)
			{
				theInstance = new LanguageChangedEvent();
			}
			return theInstance;
		}

		/// <summary>
		/// fires the event for language changed
		/// </summary>
		public void FireEvent()
		{
			// The event is null until a handler is registered, so firing with no listeners does
			// nothing.
			if (OnLanguageChanged != null)
			{
				OnLanguageChanged();
			}
		}
		

		/// <summary>
		/// registers an eventhandler for language changed
		/// </summary>
		public void RegisterEventHandler(LanguageChange handler)
		{
			// Handlers are never removed, so registering the same handler twice makes it run twice
			// per FireEvent.
			OnLanguageChanged += new LanguageChange(handler);
		}
		#endregion
	}
}
