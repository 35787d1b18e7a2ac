/*
 * Base for the model classes, holding name, comment and a settings table, plus the one shared
 * change-event object every model object fires on.
 */
using System;
using System.Collections;

using Galrano.Interfaces;
using Galrano.Utils;


namespace Galrano.Model
{
	/// <summary>
	/// Summary description for ModelObject.
	/// </summary>
	[Serializable]
	public class ModelObject
	{
		protected string name;
		static internal ModelObjectChangedEvent onModelObjectChanged = ModelObjectChangedEvent.Instance();
		protected string comment;
		protected Hashtable moSettings = new Hashtable();

		public string Name 	{
			set 
				{
				
					name = value;

					// The cast requires the subclass to implement IModelObject, as BusinessUnit,
					// ProductLine, Product and Label do.
					onModelObjectChanged.FireEvent(new EventArguments((IModelObject)this));
				}
			get 
				{
					return name;
				}
		}
		/// <summary>
		/// Attribute <c>Comment</c>.
		/// </summary>
		public string Comment 	{
			set 
				{
					comment = value;
				}
			get 
				{
					return comment;
				}
		}
		public ModelObject(){
		}
	}
}
