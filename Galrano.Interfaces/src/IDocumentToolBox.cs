/*
 * Contract that hands out an IDocumentAccessor for an untyped target object.
 */
namespace Galrano.Interfaces 
{
	public interface IDocumentToolBox
	{
		IDocumentAccessor GetDocumentAccessor(object targetObject);
	} 
}
