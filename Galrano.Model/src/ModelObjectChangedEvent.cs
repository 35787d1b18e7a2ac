/*
 * Keeps one process-wide ModelObjectChange event that model objects raise through FireEvent and
 * listeners join or leave through the register methods.
 */
using Galrano.Interfaces;
using Galrano.Utils;

namespace Galrano.Model
{
	/// <summary>
	/// Summary description for ModelObjectChangedEvent.
	/// </summary>
	public sealed class ModelObjectChangedEvent
	{
		private static ModelObjectChangedEvent theInstance = null;
		private event ModelObjectChange OnModelObjectChanged = null;

		private ModelObjectChangedEvent(){	
		}

		/// <summary>
		/// The first call creates the instance and later calls return that same one; ModelObject's
		/// static field takes it when that type is initialized.
		/// </summary>
		public static ModelObjectChangedEvent Instance()
		{
			if(theInstance == null){
				theInstance = new ModelObjectChangedEvent();
			}
			return theInstance;
		}


		public void FireEvent(IEventArguments eventArgs)
		{
			if(OnModelObjectChanged != null){
				OnModelObjectChanged(eventArgs);
			}
		}

		public void RegisterEventHandler(ModelObjectChange handler)
		{
			OnModelObjectChanged += handler;
		}

		public void UnregisterEventHandlers(ModelObjectChange handler)
		{
			OnModelObjectChanged -= handler;
		}
	}
}
