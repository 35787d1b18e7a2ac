/*
 * Represents a text box of a given width and height at srcPoint, with its font from a FontManager
 * and a list of symbol shapes attached to it. The symbol list serves both as the field's children
 * and as its shape list, and SetLabel passes a new label on to every symbol. Clone gives the copy
 * its own font manager and clones of each symbol. The copy constructor also copies the font
 * manager but starts with no symbols. Geometry and text setters raise change notifications, and
 * serialization stores the base fields, text-field flag, geometry, text, font manager and symbol
 * list.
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
	/// TextField をあらわすクラスです.
	/// </summary>
	[Serializable()]
	public class TextField : Shape, ISerializable
	{
		#region メンバー変数
		private int width;
		private int height;
		private Point srcPoint;
		private string text="";
		private FontManager fontMgr = new FontManager();
        /// <summary>
        /// Symbols are kept in insertion order, and AddSymbol keeps each object at most once.
        /// GetChildren, GetShapes and GetSymbols all return this list object itself.
        /// </summary>
        private ArrayList symbols = new ArrayList();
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
		/// Replacing the manager stores the given object and raises no change notification.
		/// </summary>
		public FontManager FontMgr
		{
			get { return this.fontMgr; }
			set { this.fontMgr = value; }
		}
		#endregion
			
		#region	コンストラクタ
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="label">ラベル</param>
		/// <param name="width">幅</param>
		/// <param name="height">高さ</param>
		/// <param name="srcPoint">始点</param>
		/// <param name="text">テキスト</param>
        public TextField( ILabel label, int width, int height, Point srcPoint, string text )
		{
            this.label = label;
            this.width = width;
			this.height = height;
			this.srcPoint = srcPoint;
			this.text = text;
	        this.isReadOnly = this.isReadOnly;
	        this.isInTextField = this.isInTextField;
            this.symbols = new ArrayList();
		}
             
		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="label">ラベル</param>
		/// <param name="textField">TextField オブジェクト</param>
        public TextField( ILabel label, TextField textField )
		{
            this.label = label;
            this.width = textField.width;
            this.height = textField.height;
            this.srcPoint = textField.srcPoint;
            this.text = textField.text;
            this.angle = textField.angle;
			this.isReadOnly = textField.isReadOnly;
			this.isInTextField = textField.isInTextField;
            // The font manager is copied so the two fields can change fonts separately. Symbols
            // are not carried over, so the copy starts with an empty list.
            this.FontMgr = (FontManager)textField.FontMgr.GetCopy();
            this.symbols = new ArrayList();
		}
		
		#endregion
		 
        // ------------------------------------------------------------
        public override object Clone()
        {
            // The shallow copy would share the font manager and the symbol list, so the copy gets
            // its own font manager and a new list, into which each symbol is cloned.
            TextField newTextField = (TextField)this.MemberwiseClone();
            newTextField.fontMgr = (FontManager)this.fontMgr.GetCopy();
            newTextField.symbols = new ArrayList();

            foreach (IShape shape in this.symbols)
                newTextField.AddSymbol((IShape)((ICloneable)shape).Clone());

            return newTextField;
        }

        /// <summary>
        /// コレクションを返す
        /// </summary>
        /// <returns>コレクション</returns>
        public override ArrayList GetChildren()
        {
            // Returns the live list, not a copy, so callers that add or remove items change this
            // field's symbols.
            return this.symbols;
        }

        // ------------------------------------------------------------
        public override ArrayList GetShapes( bool bGetChildren )
        {
            // bGetChildren is ignored: the same live symbol list is returned either way, with no
            // recursion into the symbols.
            return  this.symbols;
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
			// Delegates to the FontManager, so the font follows whatever settings that manager
			// holds when called.
			return this.fontMgr.GetFont();
		}

        // 形の種類を返す
        public override string GetShapeType()
        {
            return "TextField";
        }

        // ------------------------------------------------------------
        public override void SetLabel( ILabel label )
        {
            this.label = label;
            // Each symbol receives the same label through its own SetLabel, so a symbol that is
            // itself a TextField passes the label further down.
            foreach( IShape shape in this.GetShapes( true ) )
            {
                shape.SetLabel( label );
            }
        }
             
        // ------------------------------------------------------------
        public override void AddSymbol( IShape symbol )
        {
            // Contains compares with Equals, so adding the same object again leaves a single
            // entry.
            if (!this.symbols.Contains(symbol))
                this.symbols.Add(symbol);
        }

        // ------------------------------------------------------------
        public override void RemoveSymbol( IShape symbol )
        {
            // A symbol that is not in the list is left alone and nothing happens.
            if (this.symbols.Contains(symbol))
                this.symbols.Remove( symbol );
        }

        // ------------------------------------------------------------
        public override ArrayList GetSymbols()
        {
            return this.symbols;
        }

        // ------------------------------------------------------------
        public override void ClearSymbols()
        {
            // Empties the shared list object, so any list returned earlier by GetSymbols or
            // GetChildren is emptied too.
            this.symbols.Clear();
        }

        // ------------------------------------------------------------
        public override void Dump()
        {
            Logger.Instance().Log( Logger.Severity.Debug, "------TextField----" );
            Logger.Instance().Log( Logger.Severity.Debug, string.Format( "textField: {0}, hashCode: {1}", this, this.GetHashCode().ToString() ) );
            Logger.Instance().Log( Logger.Severity.Debug, "shapes:" );
            // Each symbol is logged with its ToString and hash code under a single "shapes:" line.
            foreach( IShape s in this.symbols )
                Logger.Instance().Log( Logger.Severity.Debug, string.Format( "symbol: {0}, hashCode: {1}", s, s.GetHashCode().ToString() ) ); 
        }

        /// <summary>
        /// deserialisation of the values written by GetObjectData
        /// </summary>
        public TextField( SerializationInfo info, StreamingContext context ) : base( info, context )
        {
            this.isInTextField = info.GetBoolean( "isInTextField" );
            this.width = info.GetInt32( "width" );
            this.height = info.GetInt32( "height" );
            this.srcPoint = (Point)info.GetValue( "srcPoint", typeof(Point) );
            this.text = info.GetString( "text" );
            this.fontMgr = (FontManager)info.GetValue( "fontMgr", typeof(object) );
            // The symbol list is restored as stored, without AddSymbol, so no duplicate check runs
            // on reading.
            this.symbols = (ArrayList)info.GetValue( "symbols", typeof(ArrayList) );
        }

        public void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            info.AddValue( "index", this.index );
            info.AddValue( "label", this.label );
            info.AddValue( "mode", this.mode );
            info.AddValue( "angle", this.angle );
            info.AddValue( "isReadOnly", this.isReadOnly );
            info.AddValue( "isInTextField", this.isInTextField );
            info.AddValue( "position", this.position );
            info.AddValue( "width", this.width );
            info.AddValue( "height", this.height );
            info.AddValue( "srcPoint", this.srcPoint );
            info.AddValue( "text", this.text );
            info.AddValue( "fontMgr", this.fontMgr );
            info.AddValue( "symbols", this.symbols );
        }
    }
}
