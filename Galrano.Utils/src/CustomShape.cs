/*
 * Combines several shapes into one composite whose bounding rectangle is the running union of its
 * parts' rotated bounds. AddShape is the normal way in: it appends the part, widens boundRect
 * through SetBoundingRect, increments count and raises a change notification. Those three values
 * stay in step only while parts are added this way. Copying clones every part, and GetShapes and
 * GetChildren walk the parts recursively through each part's GetShapes(true). Serialization stores
 * the part list, the count and the rectangle as they are, without recomputing them.
 */
using System.Drawing;
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.Utils
{
    /// <summary>
    /// CustomShape をあらわすクラスです.
    /// </summary>
    [Serializable()]
    public partial class CustomShape : Shape, ISerializable
    {
        #region メンバー変数
        /// <summary>
        /// Holds the union of the parts' GetBoundingRect results. Because the field is public, any
        /// direct write to it changes what both bounding-rectangle methods report.
        /// </summary>
        public Rectangle boundRect;

        // このグループに含まれているShapeのコレクション
        private ArrayList shapes;

        // Shape数
        private int count;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// An empty custom shape on the label; AddShape fills it.
        /// </summary>
        public CustomShape( ILabel label )
        {
            this.label = label;
            this.shapes = new ArrayList();
        }

        /// <summary>
        /// A copy with copies of the other's parts.
        /// </summary>
        public CustomShape( ILabel label, CustomShape customShape ) : this( label )
        {
            // Each part is added through AddShape, so count and boundRect are rebuilt from the
            // clones rather than copied from the source.
            foreach( IShape shape in customShape.shapes )
            {
                this.AddShape( (IShape)shape.Clone() );
            }
            this.mode = customShape.mode;
            this.angle = customShape.angle;
            this.isReadOnly = customShape.isReadOnly;
            this.lineColor = customShape.lineColor;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// Returns the live list, so an addition made through it changes neither count nor
        /// boundRect.
        /// </summary>
        public ArrayList Shapes
        {
            get { return this.shapes; }
        }

        /// <summary>
        /// Counts successful AddShape calls only; it does not follow changes made to the list
        /// through Shapes.
        /// </summary>
        public int Count
        {
            get { return this.count; }
        }
        #endregion

        public override object Clone()
        {
            // The copy gets copies of the parts.
            return new CustomShape( this.label, this );
        }

        // ------------------------------------------------------------	
        // 概要
        /// <summary>
        /// カスタム型のShapeを追加
        /// </summary>
        /// <param name="shape"></param>
        public void AddShape( IShape shape )
        {
            // A null part is ignored without error. Count, bounds and the change notification are
            // then all left untouched.
            if( shape == null )
                return;
            this.shapes.Add( shape );
            this.SetBoundingRect( shape );
            this.count++;

            this.SetDirtyFlag( true );
        }

        // GetBoundingRectNotRotated
        // ------------------------------------------------------------	
        // 概要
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
        // 概要
        /// <summary>
        /// 回転を考慮して外接矩形を返す
        /// </summary>
        /// <returns>外接矩形</returns>
        public override Rectangle GetBoundingRect()
        {
            // The composite's own angle is not applied here. Each part's rotation is already
            // inside the rectangle, because SetBoundingRect uses the parts' GetBoundingRect.
            return this.boundRect;
        }

        // SetBoundingRect
        // ------------------------------------------------------------
        // 概要
        /// <summary>
        /// 外接矩形を更新する
        /// </summary>
        /// <param name="shape">最新の形</param>
        public void SetBoundingRect( IShape shape )
        {
            // Rectangle.IsEmpty is true only for (0,0,0,0), so the first part replaces the default
            // rectangle and later parts widen it. For example, (10,10,20,5) followed by (0,30,5,5)
            // gives (0,10,30,25).
            if( this.boundRect.IsEmpty )
            {
                this.boundRect = shape.GetBoundingRect();
            }
            else
            {
                this.boundRect = Rectangle.Union( this.boundRect, shape.GetBoundingRect() );
            }
        }

        public override string GetShapeType()
        {
            return "CustomShape";
        }

        /// <summary>
        /// Does nothing for a composite, unlike GroupShape.Insert, which hands its members to the
        /// label.
        /// </summary>
        public override void Insert()
        {

        }

        /// <summary>
        /// 形のリストを返す
        /// </summary>
        /// <param name="bGetChildren">階層の子供も含むかどうか</param>
        /// <returns>形のリスト</returns>
        public override ArrayList GetShapes( bool bGetChildren )
        {
            // A new list is built on each call, so callers may change it without affecting the
            // parts.
            ArrayList shapeList = new ArrayList();
            shapeList.AddRange( this.shapes );

            if( bGetChildren )
            {
                // 子供も含む場合は取得して追加する。
                shapeList.AddRange( this.GetChildren() );
            }

            return shapeList;
        }

        /// <summary>
        /// コレクションを返す
        /// </summary>
        /// <returns>コレクション</returns>
        public override ArrayList GetChildren()
        {
            // For each direct part, collects that part's own GetShapes(true). Leaf shapes add an
            // empty list and nested composites add their whole subtree. The direct parts
            // themselves are not added here.
            ArrayList shapesInStack = new ArrayList();

            foreach( IShape shape in this.shapes )
            {
                shapesInStack.AddRange( shape.GetShapes( true ) );
            }

            return shapesInStack;
        }

        /// <summary>
        /// deserialisation of the values written by GetObjectData
        /// </summary>
        public CustomShape( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
            // The part list is taken exactly as stored, with no AddShape calls, so count and
            // boundRect come only from their own keys.
            this.boundRect = (Rectangle)info.GetValue( "boundRect", typeof(Rectangle) );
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
