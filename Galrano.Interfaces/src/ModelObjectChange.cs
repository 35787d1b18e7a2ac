/*
 * Callback for model object changes that takes one untyped argument.
 */
namespace Galrano.Interfaces
{
	public delegate void ModelObjectChange(object eventArgs);
}
