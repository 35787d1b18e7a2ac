/*
 * A rectangle shape anchored at its top-left corner, unlike Ellipse, which is placed by its
 * centre. Its width, height and corner give the unrotated bounds that the base Shape turns by the
 * angle, and the setters report each change through SetDirtyFlag. Copies keep geometry, mode,
 * angle, read-only flag and colour on a chosen label. The ISerializable pair saves and restores
 * the same fields under matching keys.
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
	/// Rect をあらわすクラスです.
	/// </summary>
	[Serializable()]
	public class Rect : Shape, ISerializable
	{
		#region メンバー変数
		// 長さ
		private int width;

		// 高さ
		private int height;

		// 始点
		private Point srcPoint;
		#endregion
		 
		#region プロパティ
		public int Width
		{
			get { return this.width; }
			set 
			{ 
				this.width = value; 
				// Each setter raises the shared tool box change event, even when the new value
				// equals the old one.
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
        public Rect( ILabel label, int width, int height, Point srcPoint )
        {
            // Fields are assigned directly, so construction raises no change event.
            this.label = label;
            this.width = width;
            this.height = height;
            this.srcPoint = srcPoint;
        }
                        
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="label">ラベル</param>
		/// <param name="rect">Rect オブジェクト</param>
        public Rect( ILabel label, Rect rect )
        {
            this.label = label;
            this.width = rect.width;
            this.height = rect.height;
            this.srcPoint = rect.srcPoint;
            // Mode, angle, read-only flag and colour follow the source; line style, line width,
            // index and position start at their defaults.
            this.mode = rect.mode;
            this.angle = rect.angle;
            this.isReadOnly = rect.isReadOnly;
            this.lineColor = rect.lineColor;
        }
        #endregion
		
        public object GetCopy()
		{	
            return new Rect( this.label, this );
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
			// srcPoint is the corner, so (10,20) with width 30 and height 40 gives a box reaching
			// to (40,60) before rotation.
			return new Rectangle( 
				this.SrcPoint.X,
				this.SrcPoint.Y,
				this.Width,
				this.Height );
		}

        // 形の種類を返す
        public override string GetShapeType()
        {
            return "Rect";
        }

        /// <summary>
        /// deserialisation of the values written by GetObjectData
        /// </summary>
        public Rect( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
            // The base constructor has already read the common fields; these keys must match those
            // written below.
            this.width = info.GetInt32( "width" );
            this.height = info.GetInt32( "height" );
            this.srcPoint = (Point)info.GetValue( "srcPoint", typeof(Point) );
            this.lineColor = (Color)info.GetValue( "lineColor", typeof(Color) );
        }

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            // The first six keys are the ones the base Shape deserialization constructor reads
            // back.
            info.AddValue( "index", this.index );
            info.AddValue( "label", this.label );
            info.AddValue( "mode", this.mode );
            info.AddValue( "angle", this.angle );
            info.AddValue( "isReadOnly", this.isReadOnly );
            info.AddValue( "position", this.position );
            info.AddValue( "width", this.width );
            info.AddValue( "height", this.height );
            info.AddValue( "srcPoint", this.srcPoint );
            // Line colour is read back by the Rect constructor itself, since the base constructor
            // does not restore it.
            info.AddValue( "lineColor", this.lineColor );
        }
    }
}
