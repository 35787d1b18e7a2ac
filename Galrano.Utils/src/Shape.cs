/*
 * Provides the common state and default behaviour for every drawable shape: label, index, mode,
 * angle, read-only and text-field flags, line colour, style and width, and z-position. Subclasses
 * override GetBoundingRectNotRotated, and GetBoundingRect turns that rectangle into a rotated
 * bound through DrawingTools using the current angle. GetOffset then takes the top-left corner of
 * that bound. Setters that change appearance call SetDirtyFlag, which tells the ShapeToolBox
 * instance that a shape changed. The protected serialization constructor restores the six common
 * keys, and the parameterless constructor sets mode to "+".
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Galrano.GraphicTools;
using Galrano.Interfaces;

namespace Galrano.Utils
{
	/// <summary>
	/// シェイプをあらわすクラスの基底クラスです.
	/// </summary>
	[Serializable()]
	public class Shape : IShape, IUndoElement, ICloneable
	{
        #region メンバー変数
        // シェイプ工具箱のインスタンス
        ShapeToolBox shapeTools = ShapeToolBox.Instance();

        // Index
        protected int index;

        // 形を格納するラベル
        protected ILabel label = null;        
				
        // 文脈モード("+":turi, "-":kaku, "*"::marubotu)
        protected string mode = "";           
		    
        // 角度
        protected float angle = 0;            
		
        // 編集可能か
        protected bool isReadOnly = false;     

        // テキストフィールドに入っているか
        protected bool isInTextField = false;  

        // 線の色
        protected Color lineColor = Color.Black;

        // 線の型
        protected DashStyle lineStyle = DashStyle.Solid;

        // 線の太さ
        protected int lineWidth = 2;

        // 表示上のポジション(Zインデックス)
        protected int position = 0;

		#endregion 

        #region プロパティ
        /// <summary>
        /// Index is also the hash code, so changing it while the shape sits in a hash-based
        /// collection makes later lookups miss it.
        /// </summary>
        public int Index
        {
            get { return this.index; }
            set { this.index = value; }
        }

		/// <summary>
		/// No change notification and no validation; the parameterless constructor starts the value
		/// at "+".
		/// </summary>
		public string Mode
        { 
            get { return this.mode; }
            set { this.mode = value; }
		}

        /// <summary>
        /// Angle feeds GetBoundingRect, so setting it raises a change notification.
        /// </summary>
        public float Angle
        { 
            get { return this.angle; }
            set 
            { 
                this.angle = value; 
                this.SetDirtyFlag( true );
            }
        }

        public bool IsReadOnly 
        {
            get { return this.isReadOnly; }
            set { this.isReadOnly = value; }
        }

        public bool IsInTextField 
        {
            get { return this.isInTextField; }
            set { this.isInTextField = value; }
        }

        public Color LineColor 
        {
            get { return this.lineColor; }
            set 
            { 
                this.lineColor = value;
                this.SetDirtyFlag( true );
            }
        }

        public DashStyle LineStyle
        {
            get { return this.lineStyle; }
            set 
            { 
                this.lineStyle = value;
                this.SetDirtyFlag( true );
            }
        }

        /// <summary>
        /// The LineWidth and Position setters raise no change notification, unlike LineColor and
        /// LineStyle.
        /// </summary>
        public int LineWidth
        {
            get { return this.lineWidth; }
            set { this.lineWidth = value; }
        }

        public int Position
        {
            get { return this.position; }
            set { this.position = value; }
        }
        #endregion
		
		// コンストラクタ	-------------------------------------------	
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Shape()
		{
			// Runs before the body of each non-serialization subclass constructor, so a subclass
			// that does not copy mode keeps "+".
			this.Mode = "+";
		}
        
        /// <summary>
        /// deserialisation of the values that every shape writes in GetObjectData
        /// </summary>
        protected Shape( SerializationInfo info, StreamingContext context )
        {
            // Reads the keys under the names the subclasses' GetObjectData write them. Line
            // colour, style and width and the text-field flag are left to each subclass or to the
            // field defaults.
            this.index = info.GetInt32( "index" );
            // The label is read as an object and cast, so a stored value that is not an ILabel
            // throws InvalidCastException.
            this.label = (ILabel)info.GetValue( "label", typeof(object) );
            this.mode = info.GetString( "mode" );
            this.angle = info.GetSingle( "angle" );
            this.isReadOnly = info.GetBoolean( "isReadOnly" );
            this.position = info.GetInt32( "position" );
        }

        // 形の種類を返す
        public virtual string GetShapeType()
        {
            return "Shape";
        }

        // 子供のコレクションを返す
        public virtual ArrayList GetChildren()
        {
            return new ArrayList();
        }

        public Color GetBackColor()
        {
            // With no label set, Color.Empty is returned instead of a colour.
            if( this.label != null )
            {
                return this.label.BackColor;
            }
            else
            {
                return Color.Empty;
            }
        }
		
		/// <summary>
		/// 文脈モード
		/// </summary>
		/// <returns>文脈モード</returns>
		public string GetMode()
		{
			return this.mode;
		}

		/// <summary>
		/// 角度を返す
		/// </summary>
		/// <returns></returns>
		public float GetAngle()
		{ 
			return this.angle; 
		}


		/// <summary>
		/// ラベルを返す
		/// </summary>
		/// <returns>ラベル</returns>
		public ILabel GetLabel()
		{
			return label;
		}

		/// <summary>
		/// 座標を返す
		/// </summary>
		/// <returns>座標</returns>
		public Point GetOffset()
		{
			// Uses the rotated bound, so a rotated shape's offset is the top-left of the box
			// around it, not its unrotated start point.
			Rectangle rect = this.GetBoundingRect();
			return new Point( rect.X, rect.Y );
		}
		
		/// <summary>
		/// 属性変更フラグを設定する
		/// </summary>
		/// <param name="dirty">属性変更フラグ</param>
        protected void SetDirtyFlag( bool dirty )
        {
            // The dirty argument is not used. Every call, whatever its value, notifies the tool
            // box through OnShapeChanged.
            this.shapeTools.OnShapeChanged();
        }

		/// <summary>
		/// ハッシュコードを返す
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
            // Shapes with equal index share a hash code. Equals is not overridden here, so
            // reference equality still decides matches.
            return this.index;
		}
		
        /// <summary>
        /// Font を返す
        /// </summary>
        /// <returns>Font</returns>
        public virtual Font GetFont()
        {
            // NULL は形の種類がフォントを持たないことを示します。
            return null;
        }
        
        /// <summary>
        /// オブジェクトのコピーを返す
        /// </summary>
        /// <returns>オブジェクトのコピー</returns>
        public virtual object Clone()
		{
			// Makes a shallow copy, so reference fields such as label are shared with the
			// original. ConstText, TextField, CustomShape and GroupShape override this to copy the
			// objects they hold.
			return this.MemberwiseClone();
		}

        public virtual void Remove()
        {
            // Calls Clear on the label; a null label throws NullReferenceException.
            this.label.Clear();
        }

        public virtual void Insert()
        {
            
        }

		// ====每个子类应该必须实现的方法====

		// ●GetBoundingRectNotRotated
		// ------------------------------------------------------------	
		// 概要
		/// <summary>
        /// 外接矩形を返す
		/// </summary>
        /// <returns>Shapeの外接矩形を返す</returns>
        public virtual Rectangle GetBoundingRectNotRotated()
		{
            // The base shape has no extent, so its bound is the zero-size rectangle at the origin.
            Rectangle notRotatedBound = new Rectangle(0, 0, 0, 0);
            return notRotatedBound;
		}
		
		// ●GetBoundingRect
		// ------------------------------------------------------------	
		// 概要
		/// <summary>
        /// 回転を考慮の外接矩形を返す
		/// </summary>
        /// <returns>Shapeの外接矩形を返す</returns>
        public virtual Rectangle GetBoundingRect()
        {
            Rectangle notRotatedBound = this.GetBoundingRectNotRotated();
            // The rotation comes from DrawingTools using GetAngle, so subclasses only need to
            // supply the unrotated rectangle.
            Rectangle rotatedBound = DrawingTools.Instance().GetRotatetBound( notRotatedBound, this.GetAngle() );
            return rotatedBound;
        }
		
		// ●SetLabel
		// ------------------------------------------------------------	
		// 概要
		/// <summary>
        /// ラベルを設定する
		/// </summary>
		/// <param name="label">ラベル</param>
        public virtual void SetLabel( ILabel label )
		{
            this.label = label;
		}

        /// <summary>
        /// 形のリストを返す
        /// </summary>
        /// <param name="bGetChildren">階層の子供も含むかどうか</param>
        /// <returns>形のリスト</returns>
        public virtual ArrayList GetShapes( bool bGetChildren )
        {
            // Leaf shapes have no sub-shapes, so the default is a new empty list whatever
            // bGetChildren says.
            return new ArrayList();
        }

        // ●AddSymbol
        // ------------------------------------------------------------
        /// <summary>
        /// シンボルを追加する
        /// </summary>
        /// <param name="symbol">シンボル</param>
        public virtual void AddSymbol( IShape symbol )
        {

        }


        // ●RemoveSymbol
        // ------------------------------------------------------------
        /// <summary>
        /// シンボルを削除する
        /// </summary>
        /// <param name="symbol">シンボル</param>
        public virtual void RemoveSymbol( IShape symbol )
        {

        }


        // ●GetSymbols
        // ------------------------------------------------------------
        /// <summary>
        /// シンボルのコレクションを返す
        /// </summary>
        /// <returns>シンボルのコレクション</returns>
        public virtual ArrayList GetSymbols()
        {
            // Symbol handling does nothing by default; only an override such as TextField's keeps
            // symbols.
            return new ArrayList();
        }


        public virtual void ClearSymbols()
        {

        }

        // ●Dump
        // ------------------------------------------------------------
        public virtual void Dump()
        {
            Logger.Instance().Log( Logger.Severity.Debug, "------Shape----" );
            // Logs the object's ToString and its index-based hash code at debug level.
            Logger.Instance().Log( Logger.Severity.Debug, string.Format( "shape: {0}, hashCode: {1}", this, this.GetHashCode().ToString() ) );
        }
    }
}
