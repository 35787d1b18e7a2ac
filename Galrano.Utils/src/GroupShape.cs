/*
 * Groups existing shapes so they can be handled as one unit, with a bounding rectangle kept as the
 * union of the members' rotated bounds. AddShape appends a member, widens boundRect, increments
 * count and raises a change notification. The list-based constructor instead fills a read-only
 * group without any notification. Copying through the copy constructor, GetCopy or Clone clones
 * each member. Insert hands the members one by one to the label's AddShape, and GetChildren walks
 * the members recursively. Serialization writes the member list, the count and the rectangle as
 * they stand.
 */
using System.Drawing;
using System.Collections;
using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.Utils
{
    /// <summary>
    /// GroupShape をあらわすクラスです.
    /// </summary>
    [Serializable()]
    public partial class GroupShape : Shape, ISerializable
    {
        #region メンバー変数
        private IShapeToolBox shapeTools;

        /// <summary>
        /// Union of the members' GetBoundingRect results. Because the field is public, a direct
        /// write changes what both bounding-rectangle methods return.
        /// </summary>
        public Rectangle boundRect;

        // このグループに含まれているShapeのコレクション
        private ArrayList shapes;

        // Shape数
        private int count;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// An empty group on the label; AddShape fills it.
        /// </summary>
        public GroupShape( ILabel label )
        {
            this.label = label;
            this.shapes = new ArrayList();
        }

        /// <summary>
        /// A copy with copies of the other's members.
        /// </summary>
        public GroupShape( ILabel label, GroupShape groupShape ) : this( label )
        {
            // Each clone is cast to Shape for AddShape, so a member whose Clone returns something
            // other than a Shape throws InvalidCastException.
            foreach( IShape shape in groupShape.shapes )
            {
                this.AddShape( (Shape)shape.Clone() );
            }
            this.mode = groupShape.mode;
            this.angle = groupShape.angle;
            this.isReadOnly = groupShape.isReadOnly;
            this.lineColor = groupShape.lineColor;
        }

        /// <summary>
        /// A read-only group for viewing the given shapes together (a label's visible shapes);
        /// the shapes stay where they are.
        /// </summary>
        public GroupShape( ILabel label, ArrayList shapes ) : this( label )
        {
            // Members go straight into the list instead of through AddShape, so building this view
            // raises no change notification. A null entry throws NullReferenceException in
            // SetBoundingRect.
            foreach( IShape shape in shapes )
            {
                this.shapes.Add( shape );
                this.SetBoundingRect( shape );
            }
            // count is set once from the final list size instead of being incremented for each
            // member.
            this.count = this.shapes.Count;
            this.isReadOnly = true;
        }
        #endregion

        #region プロパティ
        public int Count
        {
            get { return this.count; }
        }
        #endregion

        public object GetCopy()
        {
            // The copy constructor duplicates the members.
            return new GroupShape( this.label, this );
        }

        public override object Clone()
        {
            // Goes through the copy constructor, so the members of the returned group are new
            // objects from each member's Clone.
            return this.GetCopy();
        }

        /// <summary>
        /// カスタム型のShapeを追加
        /// </summary>
        /// <param name="shape"></param>
        public void AddShape( Shape shape )
        {
            // A null member is ignored; count, bounds and the notification are all left unchanged.
            if( shape == null )
                return;
            this.shapes.Add( shape );
            this.SetBoundingRect( shape );
            this.count++;
            this.SetDirtyFlag( true );
        }

        // GetShapes
        // ------------------------------------------------------------
        /// <summary>
        /// 形のリストを返す
        /// </summary>
        /// <param name="bGetChildren">階層の子供も含むかどうか</param>
        /// <returns>形のリスト</returns>
        public override ArrayList GetShapes( bool bGetChildren )
        {
            ArrayList shapeList = new ArrayList();
            shapeList.AddRange( this.shapes );

            if( bGetChildren )
            {
                // 子供も含む場合は取得して追加する。
                shapeList.AddRange( this.GetChildren() );
            }

            return shapeList;
        }

        // GetChildren
        // ------------------------------------------------------------ 
        /// <summary>
        /// コレクションを返す
        /// </summary>
        /// <returns>コレクション</returns>
        public override ArrayList GetChildren()
        {
            // The result starts with the direct members. It then adds each member's
            // GetShapes(true) list, so a nested group contributes its whole subtree.
            ArrayList shapesInStack = new ArrayList();
            shapesInStack.AddRange( this.shapes );

            foreach( IShape shape in this.shapes )
            {
                shapesInStack.AddRange( shape.GetShapes( true ) );
            }

            return shapesInStack;
        }

        // GetBoundingRectNotRotated
        // ------------------------------------------------------------ 
        /// <summary>
        /// 外接矩形を回転を考慮せずに返す
        /// </summary>
        /// <returns>外接矩形</returns>
        public override Rectangle GetBoundingRectNotRotated()
        {
            return this.boundRect;
        }

        // GetBoundingRect
        // ------------------------------------------------------------	
        /// <summary>
        /// 回転を考慮して外接矩形を返す
        /// </summary>
        /// <returns>外接矩形</returns>
        public override Rectangle GetBoundingRect()
        {
            // The group's own angle is not applied. Member rotations are already included through
            // each member's GetBoundingRect.
            return this.boundRect;
        }

        // SetBoundingRect
        // ------------------------------------------------------------
        /// <summary>
        /// 外接矩形を更新する
        /// </summary>
        /// <param name="shape">最新の形</param>
        public void SetBoundingRect( IShape shape )
        {
            // IsEmpty holds only for (0,0,0,0), so the first member's rectangle replaces the
            // default. Later members are merged in with Rectangle.Union.
            if( this.boundRect.IsEmpty )
            {
                this.boundRect = shape.GetBoundingRect();
            }
            else
            {
                this.boundRect = Rectangle.Union( this.boundRect, shape.GetBoundingRect() );
            }
        }

        // Insert
        // ------------------------------------------------------------	
        public override void Insert()
        {
            // Adds each member to the label in list order. When the group has any member and the
            // label field is null, this throws NullReferenceException.
            foreach( IShape shape in this.shapes )
            {
                this.label.AddShape( shape );
            }
        }

        // GetShapeType
        // ------------------------------------------------------------ 
        public override string GetShapeType()
        {
            return "GroupShape";
        }

        /// <summary>
        /// deserialisation of the values written by GetObjectData
        /// </summary>
        public GroupShape( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
            this.boundRect = (Rectangle)info.GetValue( "boundRect", typeof(Rectangle) );
            // List and count are restored exactly as written and nothing is re-added, so boundRect
            // is read from its own key, not recomputed.
            this.shapes = (ArrayList)info.GetValue( "shapes", typeof(ArrayList) );
            this.count = info.GetInt32( "count" );
            this.lineColor = (Color)info.GetValue( "lineColor", typeof(Color) );
        }

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            info.AddValue( "index", this.index );
            info.AddValue( "label", this.label );
            info.AddValue( "mode", this.mode );
            info.AddValue( "angle", this.angle );
            info.AddValue( "isReadOnly", this.isReadOnly );
            info.AddValue( "position", this.position );
            info.AddValue( "boundRect", this.boundRect );
            info.AddValue( "shapes", this.shapes );
            info.AddValue( "count", this.count );
            info.AddValue( "lineColor", this.lineColor );
        }
    }
}
