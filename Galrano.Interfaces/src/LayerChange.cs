/*
 * Parameterless callback for layer changes that carries no data.
 */
namespace Galrano.Interfaces
{
	public delegate void LayerChange();
}
