/*
 * Contract for an event payload that exposes only a read-only model object.
 */
namespace Galrano.Interfaces 
{
	public interface IEventArguments
	{
        IModelObject ModelObj {get;}
	} 
}
