/*
 * Contract for a label: a model object tied to a product, with position, offset, size and
 * background colour, holding a list of shapes.
 */
namespace Galrano.Interfaces
{
	using System;
	using System.Collections;
	using System.Drawing;

	public interface ILabel : IModelObject, ICloneable
	{
		IProduct Product {get; set;}
		Color BackColor {get; set;}
		Point Offset {get; set;}
		Point Position {get; set;}
		int Width {get; set;}
		int Height {get; set;}
		void AddShape(IShape shape);
		/// <summary>
		/// The idx overloads place shapes at a given index in the list instead of appending them.
		/// </summary>
		void AddShape(IShape shape, int idx);
		void AddShapes(ArrayList shapes);
		void AddShapes(ArrayList shapes, int idx);
		/// <summary>
		/// The two flags decide whether child shapes and custom shapes are included in the result.
		/// </summary>
		ArrayList GetShapes(bool bGetChildren, bool bGetCustomShapes);
		void RemoveShape(IShape shape);
		void RemoveShapes(ArrayList shapes);
		void SetDimension();
		/// <summary>
		/// Move receives the page size along with the offsets.
		/// </summary>
		void Move(int dx, int dy, Size pageSize);
		void SetAttributes(string name, string comment, Color backColor);
		Rectangle GetBoundingRect();
		void Clear();
		void Dump();
	}
}
