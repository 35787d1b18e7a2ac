namespace Galrano.Utils
{
	/// <summary>
	/// Event for shape property changes.
	/// </summary>
	public class ShapePropertiesChangedEvent
	{
		#region declarations & constructors
		/// <summary>
		/// Unlike the other change events this class is not a singleton, so every instance keeps
		/// its own handler lists.
		/// </summary>
		private event ShapePropertiesChange OnShapePropertiesChanged;
		private event BeforeShapePropertiesChange OnBeforeShapePropertiesChanged;
		#endregion

		#region public methods
		/// <summary>
		/// fires the event for shape property changed
		/// </summary>
		public void FireEvent()
		{
			if (OnShapePropertiesChanged != null)
			{
				OnShapePropertiesChanged();
			}
		}

		/// <summary>
		/// fires the event for shape property changed before
		/// </summary>
		public void FireEventBefore()
		{
			// The before event has listeners only when the two-handler overload was used.
			if (OnBeforeShapePropertiesChanged != null)
			{
				OnBeforeShapePropertiesChanged();
			}
		}
		

		/// <summary>
		/// registers an event handler for shape property change
		/// </summary>
		public void RegisterEventHandler(ShapePropertiesChange handler)
		{
			OnShapePropertiesChanged += handler;
		}
		
		/// <summary>
		/// registers two event handler for shape property changed before and after
		/// </summary>
		public void RegisterEventHandler(ShapePropertiesChange handler, BeforeShapePropertiesChange beforeHandler)
		{
			// Both handlers are added together, so one call registers for the after and the before
			// notice.
			OnShapePropertiesChanged += handler;
			OnBeforeShapePropertiesChanged += beforeHandler;
		}
		#endregion
	}
}
