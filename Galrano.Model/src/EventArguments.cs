/*
 * Carries the changed model object to change-event handlers; set once by the constructor and
 * read-only afterwards.
 */
namespace Galrano.Model
{
	/// <summary>
	/// Summary description for EventArguments.
	/// </summary>
	public class EventArguments : Interfaces.IEventArguments
	{
		private Interfaces.IModelObject modelObj = null;
		public Interfaces.IModelObject ModelObj{get{return modelObj;}}
		public EventArguments(Interfaces.IModelObject modelObj)
		{
			this.modelObj = modelObj;
		}
	}
}
