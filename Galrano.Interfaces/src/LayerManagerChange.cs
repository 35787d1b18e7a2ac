/*
 * Parameterless callback that ILayerManager.RegisterEventHandler accepts.
 */
namespace Galrano.Interfaces
{
	public delegate void LayerManagerChange();
}
