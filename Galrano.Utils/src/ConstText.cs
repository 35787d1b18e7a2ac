/*
 * Represents a fixed block of text laid out in a width-by-height rectangle at srcPoint, with its
 * typeface supplied by a FontManager. The geometry and text setters report each change through
 * Shape.SetDirtyFlag, while replacing FontMgr raises no notification. GetCopy and Clone both give
 * the copy its own FontManager through FontManager.GetCopy, so changing the font on one instance
 * leaves the other alone. Serialization stores the base fields, the geometry, the text and the
 * font manager object itself.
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
	/// ConstText をあらわすクラスです.
	/// </summary>
    [Serializable()]
    public class ConstText : Shape, ISerializable
	{
        #region メンバー変数
        private int width;
		private int height;
		private Point srcPoint;
		private string text;
        /// <summary>
        /// Each instance starts with its own default FontManager. GetFont and serialization both
        /// read this field, so a null value here makes GetFont throw NullReferenceException.
        /// </summary>
        private FontManager fontMgr = new FontManager();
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

        public Point SrcPoint
        {
            get { return this.srcPoint; }
            set 
            { 
                this.srcPoint = value;
                this.SetDirtyFlag( true );
            }
        }

        public string Text
        {
            get { return this.text; }
            set 
            { 
                this.text = value;
                this.SetDirtyFlag( true );
            }
        }

        /// <summary>
        /// The setter stores the given object as it is, without copying it, and raises no change
        /// notification.
        /// </summary>
        public FontManager FontMgr
        {
            get { return this.fontMgr; }
            set { this.fontMgr = value; }
        }
        #endregion
           
        #region コンストラクタ	-------------------------------------------
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="label">ラベル</param>
		/// <param name="width">長さ</param>
		/// <param name="height">太さ</param>
		/// <param name="srcPoint">始点</param>
		/// <param name="text">テキスト</param>
        public ConstText( ILabel label, int width, int height, Point srcPoint, string text )
		{
            this.label = label;
            this.width = width;
			this.height = height;
			this.srcPoint = srcPoint;
            this.text = text;
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="label">ラベル</param>
		/// <param name="constText">ConstText オブジェクト</param>
        public ConstText( ILabel label, ConstText constText )
		{
            this.label = label;
            // Mode is not taken from the source, so the new object keeps the "+" that Shape's
            // constructor sets. Index, position and line colour also stay at their defaults.
            this.width = constText.width;
            this.height = constText.height;
            this.srcPoint = constText.srcPoint;
            this.text = constText.text;
            // This assignment shares the source's FontManager. GetCopy replaces it right
            // afterwards, but a direct call to this constructor leaves both objects pointing at
            // one manager.
            this.FontMgr = constText.FontMgr;
            this.angle = constText.angle;
            this.isReadOnly = constText.isReadOnly;
		}
        #endregion
             
        public object GetCopy()
        {
            ConstText copy = new ConstText( this.label, this );
            // Runs after the copy constructor so that the shared manager is swapped for a separate
            // copy before the object is returned.
            copy.FontMgr = (FontManager)FontMgr.GetCopy();
            return copy;
        }

        public override object Clone()
        {
            // The shallow copy would share the font manager, so the copy gets its own.
            ConstText newConstText = (ConstText)this.MemberwiseClone();
            newConstText.fontMgr = (FontManager)this.fontMgr.GetCopy();
            return newConstText;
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
            // srcPoint is the top-left corner, and the stored width and height give the size. The
            // length of the text has no effect on the rectangle.
            return new Rectangle
                ( this.srcPoint.X, 
                this.srcPoint.Y, 
                this.Width, 
                this.Height );
        }

		/// <summary>
		/// Font を返す
		/// </summary>
		/// <returns>Font</returns>
		public override Font GetFont()
		{
			// Delegates to the FontManager, so the result reflects whatever settings that manager
			// holds at the time of the call.
			return this.fontMgr.GetFont();
		}

        // 形の種類を返す
        public override string GetShapeType()
        {
            return "ConstText";
        }
        
        /// <summary>
        /// The font manager is stored by reference, so it must itself be serializable.
        /// </summary>
        /// <summary>
        /// deserialisation of the values written by GetObjectData
        /// </summary>
        public ConstText( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
            this.width = info.GetInt32( "width" );
            this.height = info.GetInt32( "height" );
            this.srcPoint = (Point)info.GetValue( "srcPoint", typeof(Point) );
            this.text = info.GetString( "text" );
            // The manager is read back as a plain object and cast, so a stored value of another
            // type throws InvalidCastException.
            this.fontMgr = (FontManager)info.GetValue( "fontMgr", typeof(object) );
        }

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            // The key names here pair with the reads in Shape's serialization constructor and in
            // this class's own.
            info.AddValue( "index", this.index );
            info.AddValue( "label", this.label );
            info.AddValue( "mode", this.mode );
            info.AddValue( "angle", this.angle );
            info.AddValue( "isReadOnly", this.isReadOnly );
            info.AddValue( "position", this.position );
            info.AddValue( "width", this.width );
            info.AddValue( "height", this.height );
            info.AddValue( "srcPoint", this.srcPoint );
            info.AddValue( "text", this.text );
            info.AddValue( "fontMgr", this.fontMgr );
        }
    }
}
