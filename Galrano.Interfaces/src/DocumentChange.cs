/*
 * Parameterless callback that IDocumentManager.RegisterEventHandler accepts for document changes.
 */
namespace Galrano.Interfaces
{
	public delegate void DocumentChange();
}
