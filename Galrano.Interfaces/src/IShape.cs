/*
 * Contract for a drawable shape. It has line colour, style and width, mode, index, position, and
 * read-only and text-field flags. It gives bounding rectangles with and without rotation, and
 * links to its label, its children and attached symbols. As an IUndoElement, a shape can be
 * removed and reinserted.
 */
namespace Galrano.Interfaces
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	public interface IShape : IUndoElement, ICloneable
	{
		int Index {get; set;}
		/// <summary>
		/// Mode is exposed both as this property and through GetMode.
		/// </summary>
		string Mode {get; set;}
		bool IsReadOnly {get; set;}
		bool IsInTextField {get; set;}
		int Position {get; set;}
		Color LineColor {get; set;}
		DashStyle LineStyle {get; set;}
		int LineWidth {get; set;}
		Rectangle GetBoundingRect();
		Rectangle GetBoundingRectNotRotated();
		Point GetOffset();
		Color GetBackColor();
		string GetMode();
		float GetAngle();
		ILabel GetLabel();
		string GetShapeType();
		Font GetFont();
		void SetLabel(ILabel label);
		ArrayList GetShapes(bool bGetChildren);
		ArrayList GetChildren();
		void AddSymbol(IShape symbol);
		void RemoveSymbol(IShape symbol);
		ArrayList GetSymbols();
		void ClearSymbols();
	}
}
