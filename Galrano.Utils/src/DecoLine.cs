/*
 * Represents a straight decorative line drawn from srcPoint. Its length and line width also serve
 * as the width and height of its bounding rectangle. The Length and SrcPoint setters raise a
 * change notification through Shape.SetDirtyFlag. Unlike most shapes here, its serialized form
 * includes the inherited lineWidth, on which the bounding rectangle depends.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Windows.Forms;
using Galrano.GraphicTools;
using Galrano.Interfaces;

namespace Galrano.Utils
{
	/// <summary>
	/// DecoLine をあらわすクラスです.
	/// </summary>
	[Serializable()]
	public class DecoLine : Shape, ISerializable
	{
		#region メンバー変数
		// 長さ
		private int length;

		// 始点
		private Point srcPoint;
		#endregion
		
		#region プロパティ
		public int Length
		{
			get { return this.length; }
			set 
			{ 
				this.length = value; 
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
			
		#region コンストラクタ	-------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="label">ラベル</param>
		/// <param name="length">長さ</param>
		/// <param name="lineWidth">太さ</param>
		/// <param name="srcPoint">始点</param>
        public DecoLine( ILabel label, int length, int lineWidth, Point srcPoint )
        {
            this.label = label;
            this.length = length;
            // lineWidth is the inherited Shape field; in this class it also sets the height of the
            // bounding rectangle.
            this.lineWidth = lineWidth;
            this.srcPoint = srcPoint;
        }
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="label">ラベル</param>
        /// <param name="decoLine">DecoLine オブジェクト</param>
        public DecoLine( ILabel label, DecoLine decoLine )
        {
            // Copies geometry, line width, colour, angle and read-only flag. Mode stays at the "+"
            // from Shape's constructor, and index and position stay at their defaults.
            this.label = label;
            this.length = decoLine.length;
            this.lineWidth = decoLine.lineWidth;
            this.srcPoint = decoLine.srcPoint;
            this.lineColor = decoLine.lineColor;
            this.angle = decoLine.angle;
            this.isReadOnly = decoLine.isReadOnly;
            this.lineColor = decoLine.lineColor;
        }
		#endregion
		
		/// <summary>
		/// オブジェクトのコピーを返す
		/// </summary>
		/// <returns>オブジェクトのコピー</returns>
        public object GetCopy()
		{	
			// Passes the label field, so the copy belongs to the same label as this line.
			return new DecoLine( label, this );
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
        /// 外接矩形を回転を考慮せず返す
        /// </summary>
        /// <returns>外接矩形</returns>
        public override Rectangle GetBoundingRectNotRotated()
		{
			// For example, srcPoint (5,5) with length 100 and lineWidth 2 gives the rectangle
			// (5,5,100,2). Rotation is applied to it later by Shape.GetBoundingRect.
			return new Rectangle( 
				this.SrcPoint.X,
				this.SrcPoint.Y,
				this.Length,
				this.lineWidth );
		}


        // 形の種類を返す
        public override string GetShapeType()
        {
            return "DecoLine";
        }

        /// <summary>
        /// Line style is not written, so a dashed line loses its dash style when written this way.
        /// </summary>
        /// <summary>
        /// deserialisation of the values written by GetObjectData
        /// </summary>
        public DecoLine( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
            this.length = info.GetInt32( "length" );
            // lineWidth has to be restored here because Shape's serialization constructor does not
            // read it.
            this.lineWidth = info.GetInt32( "lineWidth" );
            this.srcPoint = (Point)info.GetValue( "srcPoint", typeof(Point) );
            this.lineColor = (Color)info.GetValue( "lineColor", typeof(Color) );
        }

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            // Both lineWidth and lineColor are written beside the geometry, so a line read back
            // keeps its thickness and colour.
            info.AddValue( "index", this.index );
            info.AddValue( "label", this.label );
            info.AddValue( "mode", this.mode );
            info.AddValue( "angle", this.angle );
            info.AddValue( "isReadOnly", this.isReadOnly );
            info.AddValue( "position", this.position );
            info.AddValue( "length", this.length );
            info.AddValue( "lineWidth", this.lineWidth );
            info.AddValue( "srcPoint", this.srcPoint );
            info.AddValue( "lineColor", this.lineColor );
        }
    }
}
