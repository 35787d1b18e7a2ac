/*
 * Represents a rectangular element placed at srcPoint with a given width and height, carrying no
 * content beyond that geometry. Each geometry setter raises a change notification through
 * Shape.SetDirtyFlag. GetCopy places a copy on the same label through the copy constructor.
 * Serialization stores only the base fields and the geometry, so on reading, the line style, width
 * and colour come from the Shape field initializers.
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
	/// Formular をあらわすクラスです.
	/// </summary>
	[Serializable()]
	public class Formular : Shape, ISerializable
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
		/// <summary>
		/// Width and Height go straight into the unrotated bounding rectangle, so each change
		/// triggers a notification.
		/// </summary>
		public int Width
		{
			get { return this.width; }
			set 
			{ 
				this.width = value; 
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
		/// <param name="srcPoint">始点</param>
        public Formular( ILabel label, int width, int height, Point srcPoint )
        {
            this.label = label;
            this.width = width;
            this.height = height;
            this.srcPoint = srcPoint;
        }
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="label">ラベル</param>
        /// <param name="formular">Formular オブジェクト</param>
        public Formular( ILabel label, Formular formular )
        {
            this.label = label;
            // Copies geometry, mode, angle and read-only flag. Line colour, style and width, index
            // and position stay at their defaults.
            this.width = formular.width;
            this.height = formular.height;
            this.srcPoint = formular.srcPoint;
            this.mode = formular.mode;
            this.angle = formular.angle;
            this.isReadOnly = formular.isReadOnly;
        }
		#endregion
		
		/// <summary>
		/// オブジェクトのコピーを返す
		/// </summary>
		/// <returns>オブジェクトのコピー</returns>
        public object GetCopy()
		{	
			// The copy belongs to the same label object as this one.
			return new Formular( label, this );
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
			// srcPoint is the top-left corner. For example, srcPoint (0,0) with width 30 and
			// height 10 gives the rectangle (0,0,30,10).
			return new Rectangle
				( this.SrcPoint.X
				, this.SrcPoint.Y
				, this.Width
				, this.Height
				);
		}

        // 形の種類を返す
        public override string GetShapeType()
        {
            return "Formular";
        }

        /// <summary>
        /// Unlike the other shapes, the line colour is not written.
        /// </summary>
        /// <summary>
        /// deserialisation of the values written by GetObjectData
        /// </summary>
        public Formular( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
            // Shape's constructor has already restored the base fields, so only the three geometry
            // values are read here.
            this.width = info.GetInt32( "width" );
            this.height = info.GetInt32( "height" );
            this.srcPoint = (Point)info.GetValue( "srcPoint", typeof(Point) );
        }

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            info.AddValue( "index", this.index );
            info.AddValue( "label", this.label );
            info.AddValue( "mode", this.mode );
            info.AddValue( "angle", this.angle );
            info.AddValue( "isReadOnly", this.isReadOnly );
            info.AddValue( "position", this.position );
            info.AddValue( "width", this.width );
            info.AddValue( "height", this.height );
            info.AddValue( "srcPoint", this.srcPoint );
        }
    }
}
