/*
 * Contract for creating and editing shapes. Factory methods build each shape kind, mostly on a
 * given label. Drawers, movers and sizers are registered by Type and fetched for a given shape. It
 * also covers geometry queries, text field search, alignment and arrangement of shape lists,
 * drawing order, type tests and rebuilding images for a document or model. Listeners subscribe
 * with a ShapeChange callback, and OnShapeChanged is the related notification entry.
 */
namespace Galrano.Interfaces
{
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System;

	public interface IShapeToolBox
	{
		void SetLayerManager(ILayerManager layerMgr);
		void RegisterEventHandler(ShapeChange handler);
		void OnShapeChanged();
		IShape CreateRect(ILabel label, int width, int height, Point corner);
		IShape CreateFormular(ILabel label, int width, int height, Point corner);
		IShape CreateCircle(ILabel label, int radius, Point ctrPoint);
		IShape CreateEllipse(ILabel label, int width, int height, Point ctrPoint);
		IShape CreateConstText(ILabel label, int width, int height, Point corner, string text);
		IShape CreateDecoLine(ILabel label, int width, int height, Point corner);
		IShape CreateTextField(ILabel label, int width, int height, Point corner);
		/// <summary>
		/// Unlike the other factories, the symbol factories take no label; they build the symbol
		/// from an image or from a file path.
		/// </summary>
		IShape CreateSymbol(Image image, Point corner);
		IShape CreateSymbol(string file, Point corner);
		IShape CreateGroup(ILabel label, ArrayList shapes);
        IShape CreateVisibleGroup(ILabel label);
		/// <summary>
		/// The Add methods key a drawer, mover or sizer by Type, while the Get methods take a
		/// shape.
		/// </summary>
		void AddDrawer(Type type, IDrawer drawer);
		void AddMover(Type type, IMover mover);
		void AddSizer(Type type, ISizer sizer);
		IDrawer GetDrawer(IShape shape);
		IMover GetMover(IShape shape);
		ISizer GetSizer(IShape shape);
		void SetDrawTextPos(bool drawPosition);
		bool GetDrawTextPos();
		void SetDrawerAppTextRes(IAppTextRes appTextRes);
		/// <summary>
		/// GetSizerType maps a point on a shape to a SizerType handle, and None is among the
		/// possible results.
		/// </summary>
		SizerType GetSizerType(Point p, IShape shape);
		int GetArea(IShape shape);
        ArrayList GetAllShapes(IShape shape);
        IShape FindTextField(IPage page, Point pt);
        ArrayList GetTextFields(ArrayList shapes);
        Point GetCenterPoint(IShape shape);
        GraphicsPath GetGraphicsPath(IShape shape);
        
        /// <summary>
        /// RecreateImages is overloaded to act on a whole document or a whole model.
        /// </summary>
        void RecreateImages(IDocument doc);
        void RecreateImages(IModel model);

		/// <summary>
		/// The align, arrange and size methods return nothing, so their results show only in the
		/// shapes of the passed list.
		/// </summary>
		void AlignTop(ArrayList shapes);
		void AlignBottom(ArrayList shapes);
		void AlignLeft(ArrayList shapes);
		void AlignRight(ArrayList shapes);
		void CenterHorizontal(ArrayList shapes);
		void CenterVertical(ArrayList shapes);
		void AppendShapesHorizontal(ArrayList shapes);
		void AppendShapesVertical(ArrayList shapes);
		void ArrangeHorizontal(ArrayList shapes);
		void ArrangeVertical(ArrayList shapes);
		void MakeSameWidth(ArrayList shapes);
		void MakeSameHeight(ArrayList shapes);
		/// <summary>
		/// ToBack and ToFront also take the owning label of the shapes.
		/// </summary>
		void ToBack(ILabel label, ArrayList shapes);
		void ToFront(ILabel label, ArrayList shapes);

		bool IsCircle(object theObject);
		bool IsEllipse(object theObject);
		bool IsRect(object theObject);
		bool IsConstText(object theObject);
		bool IsDecoLine(object theObject);
		bool IsTextField(object theObject);
		bool IsSymbol(object theObject);
		bool IsFormular(object theObject);
		bool IsCustom(object theObject);
		bool IsGroup(object theObject);
	}
}
