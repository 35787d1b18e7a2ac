/*
 * Contract for one document page: it holds labels and shapes, a page format, a line manager and a
 * position, and links back to its document through SetDocument.
 */
namespace Galrano.Interfaces
{
	using System;
	using System.Collections;

	public interface IPage : IUndoElement, ICloneable
	{
		ArrayList GetLabels();
		ArrayList GetShapes();
		void SetDocument(IDocument doc);
		void SetPageFormat(IPageFormat format);
        IPageFormat GetPageFormat();
		ILabel GetLastLabel();
		bool ContainsLabel(ILabel label);
		void AddLabel(ILabel label);
		/// <summary>
		/// bRemoveLayerInfo decides whether the label's layer information is dropped as well.
		/// </summary>
		void RemoveLabel(ILabel label, bool bRemoveLayerInfo);
		void AddShape(IShape shape);
		void RemoveShape(IShape shape);
		void ClearAll();
		ILineManager LineMgr {get;}
		int PagePosition {get; set;}
	}
}
