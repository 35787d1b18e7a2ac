/*
 * Parameterless callback that IDocument.RegisterEventHandler accepts.
 */
namespace Galrano.Interfaces
{
	public delegate void PageChange();
}
