/*
 * Models a circle from a radius and a point that GetBoundingRectNotRotated treats as the centre,
 * built on the shared Shape fields. Setting Radius or SrcPoint goes through Shape.SetDirtyFlag,
 * which reports the change to the shape tool box. GetCopy builds a separate circle through the
 * copy constructor. The ISerializable pair writes the base fields plus radius, centre and line
 * colour. The serialization constructor reads those three back after Shape's protected constructor
 * has restored the base fields.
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
	/// Circle をあらわすクラスです.
	/// </summary>
	[Serializable()]
	public class Circle : Shape, ISerializable
	{
		#region メンバー変数
        // 半径
        private int radius;

		// 始点
		private Point srcPoint;
		#endregion
		 
		#region プロパティ
        /// <summary>
        /// A new radius raises a change notification even when the value is unchanged. The bounding
        /// rectangle is not cached; it is recomputed from this value on each call.
        /// </summary>
        public int Radius
        {
            get { return this.radius; }
            set 
            { 
                this.radius = value;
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
        
        #region コンストラクタ	-----------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="label">ラベル</param>
		/// <param name="radius">半径</param>
		/// <param name="srcPoint">始点</param>
        public Circle( ILabel label, int radius, Point srcPoint )
		{
            this.label = label;
            this.radius = radius;
			this.srcPoint = srcPoint;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="label">ラベル</param>
		/// <param name="circle">Circle オブジェクト</param>
		public Circle( ILabel label, Circle circle )
		{
            this.label = label;
            // Copies radius, centre, mode, angle, read-only flag and line colour. Index, position,
            // line style and line width keep their Shape defaults.
            this.radius = circle.radius;
            this.srcPoint = circle.srcPoint;
			this.mode = circle.mode;
			this.angle = circle.angle;
	        this.isReadOnly = circle.isReadOnly;
	        this.lineColor = circle.lineColor;
		}
        #endregion
		
		public object GetCopy()
		{
			// The copy is placed on this circle's own label, so the label object is shared, not
			// duplicated.
			return new Circle( this.label, this );
		}
		
        /// <summary>
        /// コレクションを返す
        /// </summary>
        /// <returns>コレクション</returns>
        public override ArrayList GetChildren()
        {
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
            // The rectangle reaches one radius to each side of srcPoint. For example, centre
            // (10,20) with radius 5 gives top-left (5,15) and size 10x10.
            Point topLeft = new Point( this.srcPoint.X - this.radius, this.srcPoint.Y - this.radius );
            Rectangle boundRect = new Rectangle( topLeft, new Size( this.radius * 2, this.radius * 2 ) );
            return boundRect;
        }

        // 形の種類を返す
        public override string GetShapeType()
        {
            return "Circle";
        }

        /// <summary>
        /// The index, mode and position are written, but line style and width are not.
        /// </summary>
        /// <summary>
        /// deserialisation of the values written by GetObjectData
        /// </summary>
        public Circle( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
            // Each key must match a name written in GetObjectData; SerializationInfo throws
            // SerializationException for a key it does not hold.
            this.radius = info.GetInt32( "radius" );
            this.srcPoint = (Point)info.GetValue( "srcPoint", typeof(Point) );
            this.lineColor = (Color)info.GetValue( "lineColor", typeof(Color) );
        }

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            // These six keys are the ones Shape's serialization constructor reads back, so any
            // subclass that chains to it must write them under exactly these names.
            info.AddValue( "index", this.index );
            info.AddValue( "label", this.label );
            info.AddValue( "mode", this.mode );
            info.AddValue( "angle", this.angle );
            info.AddValue( "isReadOnly", this.isReadOnly );
            info.AddValue( "position", this.position );
            info.AddValue( "radius", this.radius );
            info.AddValue( "srcPoint", this.srcPoint );
            info.AddValue( "lineColor", this.lineColor );
        }
    }
}
