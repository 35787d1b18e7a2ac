/*
 * An ellipse shape placed by its centre point: width, height and centre feed
 * GetBoundingRectNotRotated, which the base Shape turns by the angle to give the drawn bounds. The
 * property setters report each change to the shared tool box through SetDirtyFlag, but the
 * constructors set fields directly and raise no change event. The copy constructor and GetCopy
 * build a new ellipse on a given label, carrying over geometry, mode, angle, read-only flag and
 * colour. The ISerializable pair writes and reads its state under matching string keys, and the
 * base Shape constructor restores the common fields.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Galrano.GraphicTools;
using Galrano.Interfaces;

namespace Galrano.Utils
{
    /// <summary>
    /// Ellipse をあらわすクラスです.
    /// </summary>
    [Serializable()]
    public class Ellipse : Shape, ISerializable
    {
        #region メンバー変数
        // x軸
        private int width;

        // y方向
        private int height;

        // 始点
        private Point srcPoint;
        #endregion

        #region プロパティ
        public int Width
        {
            // Width is the full horizontal extent, not a radius; the bounds put half of it on each
            // side of the centre.
            get { return this.width; }
            set 
            { 
                this.width = value;
                // Every geometry change raises the tool box change event; assigning the field
                // directly, as the constructors do, skips it.
                this.SetDirtyFlag( true );
            }
        }

        public int Height
        {
            get { return this.height; }
            set 
            { 
                this.height = value; 
                this.SetDirtyFlag( true );
            }
        }

        public Point SrcPoint
        {
            get { return this.srcPoint; }
            set 
            { 
                this.srcPoint = value; 
                this.SetDirtyFlag( true );
            }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="label">ラベル</param>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        /// <param name="srcPoint">中心点</param>
        public Ellipse( ILabel label, int width, int height, Point srcPoint )
        {
            // Fields are set directly, so building an ellipse raises no change event; mode stays
            // the "+" set by the base constructor.
            this.label = label;
            this.width = width;
            this.height = height;
            this.srcPoint = srcPoint;
        }
        
        /// <summary>
        /// Ellipse オブジェクト
        /// </summary>
        /// <param name="label">ラベル</param>
        /// <param name="ellipse">Ellipse オブジェクト</param>
        public Ellipse( ILabel label, Ellipse ellipse )
        {
            // The label comes from the argument, not from the source, so a copy can be placed on
            // another label.
            this.label = label;
            this.width = ellipse.width;
            this.height = ellipse.height;
            this.srcPoint = ellipse.srcPoint;
            // Line style, line width, index and position are not copied and keep their defaults
            // (solid, 2, 0, 0).
            this.mode = ellipse.mode;
            this.angle = ellipse.angle;
            this.isReadOnly = ellipse.isReadOnly;
            this.lineColor = ellipse.lineColor;
        }
        #endregion
        
        /// <summary>
        /// オブジェクトのコピーを返す
        /// </summary>
        /// <returns>オブジェクトのコピー</returns>
        public object GetCopy()
        {	
            return new Ellipse( label, this );
        }

        /// <summary>
        /// コレクションを返す
        /// </summary>
        /// <returns>コレクション</returns>
        public override ArrayList GetChildren()
        {
            // 空の Collection
            return new ArrayList();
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
            // srcPoint is the centre. Integer halving drops odd pixels: width 11 at x=10 gives a
            // start of x=5.
            Point start = new Point( this.SrcPoint.X - this.Width / 2, this.SrcPoint.Y - this.Height / 2 );
            // Width and height are used whole, so an odd size leans right or down: width 11
            // centred at x=10 spans 5 to 16.
            return new Rectangle( start.X, start.Y, this.Width, this.Height );
        }


        // 形の種類を返す
        public override string GetShapeType()
        {
            return "Ellipse";
        }

        /// <summary>
        /// deserialisation of the values written by GetObjectData
        /// </summary>
        public Ellipse( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
            // The base constructor has already restored index, label, mode, angle, read-only flag
            // and position; these keys must match the names written in GetObjectData.
            this.width = info.GetInt32( "width" );
            this.height = info.GetInt32( "height" );
            this.srcPoint = (Point)info.GetValue( "srcPoint", typeof(Point) );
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
            // Line style and width are not written, so after reading they hold their initial
            // values.
            info.AddValue( "width", this.width );
            info.AddValue( "height", this.height );
            info.AddValue( "srcPoint", this.srcPoint );
            info.AddValue( "lineColor", this.lineColor );
        }
    }
}
