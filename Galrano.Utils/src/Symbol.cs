/*
 * Represents an image placed at srcPoint, with width and height derived from the image's physical
 * size rather than its pixel count. One constructor takes an image directly, and another loads one
 * from a file or falls back to a blank bitmap. The copy constructor reuses the same Image object.
 * Setters raise a change notification through Shape.SetDirtyFlag. Serialization stores the base
 * fields, the text-field flag, the size and the image itself.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Galrano.GraphicTools;
using Galrano.Interfaces;

namespace Galrano.Utils
{
	/// <summary>
	/// Symbol をあらわすクラスです.
	/// </summary>
    [Serializable()]
    public class Symbol : Shape, ISerializable
    {
        #region メンバー変数
        private int width;
        private int height;
        private Image img;
        private Point srcPoint;
        #endregion

        #region プロパティ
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

        /// <summary>
        /// Replacing the image does not recompute width or height; they keep their current values
        /// until set separately.
        /// </summary>
        public Image Img
        {
            get { return this.img; }
            set 
            { 
                this.img = value;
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
		/// <param name="image">イメージ</param>
		/// <param name="srcPoint">始点</param>
        public Symbol( Image image, Point srcPoint )
        {
			this.srcPoint = srcPoint;
            this.img = image;

            if( this.img != null )
            {   
                // The aspect ratio comes from the physical dimensions, so the height keeps the
                // image's proportions once the width has been converted.
                float whRatio = this.img.PhysicalDimension.Width / this.img.PhysicalDimension.Height;
                // 横幅(mm単位)
			    this.width = DrawingTools.Instance().GetMillimeter( this.img.HorizontalResolution, this.img.Width );
                // Height is the width divided by the ratio, rounded half up by adding 0.5 before
                // truncation. For example, width 40 and ratio 1.5 give 26.67 + 0.5 = 27.17, stored
                // as 27.
                this.height = (int)( this.width / whRatio + 0.5 );
            }
            else
            {
                // Without an image the symbol is 50x50.
                this.width = 50;
                this.height = 50;
            }
        }
             
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="label">ラベル</param>
		/// <param name="fileName">ファイル名</param>
		/// <param name="width">幅</param>
		/// <param name="height">高さ</param>
		/// <param name="srcPoint">始点</param>
		public Symbol( ILabel label, string fileName, int width, int height, Point srcPoint )
		{
            // With no file at that path, a blank bitmap of width by height pixels is used instead.
            // Those two arguments have no other use.
            if( File.Exists( fileName ) )
            {
				this.img = new Bitmap( fileName );
			}
            else
            {
                this.img = new Bitmap( width, height );
            }

            this.label = label;

            // The stored width and height are always recomputed from the bitmap, with the same
            // ratio and rounding as the image constructor.
            float whRatio = this.img.PhysicalDimension.Width / this.img.PhysicalDimension.Height;
            this.width = DrawingTools.Instance().GetMillimeter(this.img.HorizontalResolution, this.img.Width);
            this.height = (int)( this.width / whRatio + 0.5 );

			this.srcPoint = srcPoint;
            this.isReadOnly = this.isReadOnly;
            this.isInTextField = this.isInTextField;
		}
        
		/// <summary>
		/// コンストラクタ
		/// </summary>
        /// <param name="label">ラベル</param>
		/// <param name="symbol">Symbol オブジェクト</param>
        public Symbol( ILabel label, Symbol symbol )
        {
            this.label = label;
            // The image reference is shared, not duplicated. Line colour, index and position stay
            // at their defaults.
            this.img = symbol.img;
            this.width = symbol.width;
            this.height = symbol.height;
            this.srcPoint = symbol.srcPoint;
            this.mode = symbol.mode;
            this.angle = symbol.angle;
            this.isReadOnly = symbol.isReadOnly;
            this.isInTextField = symbol.isInTextField;
        }
        #endregion

        public object GetCopy()
        {
            // The copy shares this symbol's label and image.
            return new Symbol( this.label, this );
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
			// srcPoint is the top-left corner, and the computed width and height give the size.
			return new Rectangle( 
				this.SrcPoint.X,
				this.SrcPoint.Y,
				this.Width,
				this.Height );
		}

        // 形の種類を返す
        public override string GetShapeType()
        {
            return "Symbol";
        }

        /// <summary>
        /// deserialisation of the values written by GetObjectData
        /// </summary>
        public Symbol( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
            this.isInTextField = info.GetBoolean( "isInTextField" );
            this.width = info.GetInt32( "width" );
            this.height = info.GetInt32( "height" );
            // The image is read back as a plain object and cast, so a stored value of another type
            // throws InvalidCastException.
            this.img = (Image)info.GetValue( "img", typeof(object) );
            this.srcPoint = (Point)info.GetValue( "srcPoint", typeof(Point) );
        }

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            info.AddValue( "index", this.index );
            info.AddValue( "label", this.label );
            info.AddValue( "mode", this.mode );
            info.AddValue( "angle", this.angle );
            info.AddValue( "isReadOnly", this.isReadOnly );
            // The text-field flag is written here because Shape's serialization constructor does
            // not read it; the constructor above restores it.
            info.AddValue( "isInTextField", this.isInTextField );
            info.AddValue( "position", this.position );
            info.AddValue( "width", this.width );
            info.AddValue( "height", this.height );
            info.AddValue( "img", this.img );
            info.AddValue( "srcPoint", this.srcPoint );
        }
    }
}
