/*
 * Contract for the model editing tools. It covers factories for business units, product lines,
 * products, labels and a copy-paste controller, and type tests for those four kinds. It also
 * covers accessors and cloning, adding and removing shapes on a label, and finding shapes by
 * point. Shapes can be combined by addition, subtraction, grouping or into custom shapes.
 */
namespace Galrano.Interfaces
{
	using System.Collections;
	using System.Drawing;

	public interface IModelToolBox
    {
        void SetLayerManager(ILayerManager layerMgr);
        IBusinessUnit CreateBusinessUnit();
		IProductLine CreateProductLine();
		IProduct CreateProduct();
        ILabel CreateLabel();
        ICopyPasteCtrlTree CreateCopyPasteCtrlTree();

        IModelAccessor GetModelAccessor(object targetObject);
        /// <summary>
        /// Clone returns an untyped object, so the result needs a cast.
        /// </summary>
        object Clone(IModelObject objToClone);

        bool IsBusinessUnit(object theObject);
        bool IsProductLine(object theObject);
        bool IsProduct(object theObject);
        bool IsLabel(object theObject);

        void AddShapeToLabel(ILabel curLabel, IShape shape);
        /// <summary>
        /// This overload also names the layer for the shape; the other overload takes no layer.
        /// </summary>
        void AddShapeToLabel(ILabel curLabel, IShape shape, ILayer layer);
        /// <summary>
        /// bRemoveChildren decides whether child shapes are removed along with the given shapes.
        /// </summary>
        void RemoveShapeFromLabel(ILabel label, IShape shape, bool bRemoveChildren);
        void RemoveShapesFromLabel(ILabel label, ArrayList shapesToRemove, bool bRemoveChildren);
        void RemoveGroupsFromLabel(ILabel label);

        // ShapeAuftrennung, ShapeGruppierung, ..., um dynamische Shapes aus denen eines Labels zu machen
        ArrayList InsertTextField(ArrayList shapes, ILayer layer);
        ArrayList InsertRect(ArrayList shapes, ILayer layer);

        /// <summary>
        /// Both find methods test a point, one against a list of labels and the other against a
        /// list of shapes.
        /// </summary>
        IShape FindShapeInLabels(Point p, ArrayList labels);
        IShape FindShapeInShapes(Point p, ArrayList shapes);
        void ReleaseCustomShape(IShape shape, ILabel label);
        ArrayList CatchShapes(Rectangle catchRect, ILabel label);
        /// <summary>
        /// Addition, subtraction, grouping and custom creation each take the owning label and a
        /// shape list and return a single shape.
        /// </summary>
        IShape ShapeAddition(ILabel label, ArrayList shapes);
        IShape ShapeSubtraction(ILabel label, ArrayList shapes);
        IShape GroupShapes(ILabel label, ArrayList shapes);
        void ReleaseGroup(ILabel label, ArrayList shapes);
        IShape CreateCustomShape(ILabel label, ArrayList shapes);
	}
}
