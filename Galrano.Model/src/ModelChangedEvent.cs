/*
 * Wraps a private ModelChange event: handlers can be added but not removed, and FireEvent calls
 * them only when at least one is registered.
 */
using Galrano.Interfaces;

namespace Galrano.Model
{
	/// <summary>
	/// Summary description for ModelChangedEvent.
	/// </summary>
	public class ModelChangedEvent
	{
		private event ModelChange OnModelChanged = null;

		public void FireEvent(IEventArguments eventArgs)
		{
			if(OnModelChanged != null){
				OnModelChanged(eventArgs);
			}
		}

		public void RegisterEventHandler(ModelChange handler)
		{
			OnModelChanged += handler;
		}
	}
}
