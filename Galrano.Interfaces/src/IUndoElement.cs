/*
 * Contract for undoable elements that can be removed, reinserted and dumped.
 */
namespace Galrano.Interfaces 
{
	using System;

	public interface IUndoElement : ICloneable
	{
		void Remove();
		void Insert();
		void Dump();
	}
}
