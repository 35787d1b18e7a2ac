using System;
using Galrano.Interfaces;

// namespace
namespace Galrano.Utils
{
	/// <summary>
	/// Summary description for UndoTable.
	/// </summary>
	public class UndoTable
	{
		private RingBuffer undoTable = new RingBuffer(100);
		private RingBuffer redoTable = new RingBuffer(100);

		// constructor
		public UndoTable()
		{
		}

		#region events / handlers

		// event raised after an undo or a redo operation
		private event UndoReduOccur OnUndoReduOccured;
		private event UndoTableChange OnUndoTableChanged;

		public void RegisterEventHandler(UndoReduOccur handler)
		{
			this.OnUndoReduOccured += handler;
		}

		public void RegisterEventHandler(UndoTableChange handler)
		{
			this.OnUndoTableChanged += handler;
		}

		#endregion

		/// <summary>
		/// Saves an object in the undo table
		/// </summary>
		/// <param name="element"></param>
		public void Save(IUndoElement element)
		{
			// clear redo table
			redoTable.RemoveAllElements();
			// store to undo table
			SaveTo(undoTable, element);
		}

		private void SaveTo(RingBuffer buffer, IUndoElement element)
		{
			UndoRedoTableLine line = 
				new UndoRedoTableLine(element, (IUndoElement)((ICloneable)element).Clone());

			buffer.InsertLastElement(line);

			// event
			FireUndoTableChange();
		}		

		/// <summary>
		/// Clears the undo/redotable
		/// </summary>
		public void Clear()
		{
			undoTable.RemoveAllElements();
			redoTable.RemoveAllElements();

			// event
			FireUndoTableChange();
		}

		/// <summary>
		/// performs on undo operation
		/// </summary>
		public void Undo(IUndoElement element)
		{
			if(0 < undoTable.Size)
			{
				UndoRedoTableLine line = (UndoRedoTableLine)undoTable.GetLastElement();
				
				// undo current element
				IUndoElement current = line.GetCurrentElement();
				current.Remove();

				// restore stored element to its presist state
				IUndoElement stored = line.GetStoredElement();
				stored.Insert();
			
				// remove last element from undo
				undoTable.RemoveLastElement();

				// event
				FireUndoRedoOccured();

				// save last point in redo table
				SaveTo(redoTable, element);
			}
		}

		/// <summary>
		/// performs on redo operation
		/// </summary>
		public void Redo(IUndoElement element)
		{
			if(0 < redoTable.Size)
			{
				UndoRedoTableLine line = (UndoRedoTableLine)redoTable.GetLastElement();
				
				// undo current element
				IUndoElement current = line.GetCurrentElement();
				current.Remove();

				// restore stored element to its presist state
				IUndoElement stored = line.GetStoredElement();
				stored.Insert();
			
				// remove last element from redo
				redoTable.RemoveLastElement();

				// event
				FireUndoRedoOccured();

				// save last point in undo table
				SaveTo(undoTable, element);
			}
		}

		/// <summary>
		/// returns the number of undo operations to perform
		/// </summary>
		/// <returns></returns>
		public int GetUndoCount()
		{
			return undoTable.Size;
		}

		/// <summary>
		/// returns the number of redo operations to perform
		/// </summary>
		/// <returns></returns>
		public int GetRedoCount()
		{
			return redoTable.Size;
		}

		/// <summary>
		/// raises an event that an undo/redo occured
		/// </summary>
		private void FireUndoRedoOccured()		
		{
			if(OnUndoReduOccured != null)
			{
				OnUndoReduOccured();
			}
		}

		/// <summary>
		/// raises an event that an undo/redotable has been altered
		/// </summary>
		private void FireUndoTableChange()		
		{
			if(OnUndoTableChanged != null)
			{
				OnUndoTableChanged();
			}
		}
	}

	public class UndoRedoTableLine
	{
		private IUndoElement currentElement;
		private object storedElement;

		public UndoRedoTableLine(IUndoElement current, IUndoElement stored)
		{
			currentElement = current;
			storedElement = stored;
		}

		public IUndoElement GetCurrentElement()
		{
			return currentElement;
		}

		public IUndoElement GetStoredElement()
		{
			return (IUndoElement)storedElement;
		}
	}
}
