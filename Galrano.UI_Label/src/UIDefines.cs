/*
 * Declares the mouse interaction modes and the delegate signatures for selection, undo/redo, page
 * and tab change notifications.
 */
using System.Collections;

namespace Galrano.UI_Label
{
	public enum MouseMode
	{
		Catch,
		CatchRect,
		Move,
		Resize
	}

	public delegate void SelectionChange();

	public delegate void UndoRedoChange();

	public delegate void PageSelectionChange(ArrayList  pages);

	public delegate void TabSelectionChange();
}
