namespace Galrano.Interfaces
{
	using System;
	using System.Collections;
	using System.Drawing;

	/// <summary>
	/// Product in a product line, with labels.
	/// </summary>
	public interface IProduct : IModelObject, ICloneable
	{
		/// <summary>
		/// Back reference to the parent. Keep it in step when moving a product.
		/// </summary>
		IProductLine ProductLine {get; set;}
		Image Img {get; set;}
		void AddLabel(ILabel label);
		void RemoveLabel(ILabel label);
		/// <summary>
		/// Bulk form of AddLabel for a plain list.
		/// </summary>
		void AddLabels(ArrayList labels);
		ArrayList GetLabels();
		void SetAttributes(string name, string comment, Image image);
	}
}
