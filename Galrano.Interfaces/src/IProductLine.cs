/*
 * Contract for a product line under a business unit, with an image, holding products that are
 * added singly or from a list.
 */
namespace Galrano.Interfaces 
{
	using System;
	using System.Collections;
	using System.Drawing;

	public interface IProductLine : IModelObject, ICloneable
	{
		IBusinessUnit BusinessUnit {get; set;}
		Image Img {get; set;}
		void AddProduct(IProduct product);
		void RemoveProduct(IProduct product);
		void AddProducts(ArrayList products);
		ArrayList GetProducts();
		void SetAttributes(string name, string comment, Image image);
	}
}
