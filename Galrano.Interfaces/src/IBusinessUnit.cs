/*
 * Contract for the business unit that IModel returns; it holds product lines and an image and
 * inherits name, comment and child handling.
 */
namespace Galrano.Interfaces
{
	using System;
	using System.Collections;
	using System.Drawing;

	public interface IBusinessUnit : IModelObject, ICloneable
	{
		Image Img {get; set;}
		void AddProductLine(IProductLine productLine);
		void AddProductLines(ArrayList productLines);
		ArrayList GetProductLines();
		void SetAttributes(string name, string comment, Image image);
	} 
}
