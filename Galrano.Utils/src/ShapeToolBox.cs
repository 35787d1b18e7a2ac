/*
 * Serves as the single shared toolbox for editing shapes on labels and pages. Drawers, movers and
 * sizers are registered per exact runtime type in hash tables, and most editing operations look
 * them up for each shape before acting. The operations cover hit-testing the resize handles and
 * computing the dragged rectangle, alignment, spacing and same-size commands, z-order changes, and
 * factories for each shape kind. Symbol images are cleared and rebuilt through ImageManager, and a
 * visible group is built from shapes on active layers. That last step works only after
 * SetLayerManager has been called.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using Galrano.GraphicTools;
using Galrano.Interfaces;

namespace Galrano.Utils
{
	//////////////////////////////////////////////////////////////////////////////
	public sealed class ShapeToolBox : IShapeToolBox
	{
		/// <summary>
		/// Lazily created singleton; every caller of Instance() shares this one object and its
		/// registration tables.
		/// </summary>
		private static ShapeToolBox theInstance = null;
		private ILayerManager		layerMgr		= null;
		/// <summary>
		/// Static and shared, so every handler registered through RegisterEventHandler receives
		/// each OnShapeChanged fire.
		/// </summary>
		private static ShapeChangedEvent onShapeChanged = ShapeChangedEvent.Instance();
		private DrawingTools			drawTool		= DrawingTools.Instance();

		/// <summary>
		/// Keyed by the shape's exact Type; lookups use shape.GetType(), so a subclass needs its
		/// own entry.
		/// </summary>
		private Hashtable	htDrawer		= new Hashtable();
		private Hashtable	htMover			= new Hashtable();
		private Hashtable	htSizer			= new Hashtable();
		private	Hashtable	htSizerRects	= new Hashtable();

		private ShapeToolBox()
			{}
		public static ShapeToolBox Instance()
		{
			if (theInstance == null)
			{
				theInstance = new ShapeToolBox();
			}
			return theInstance;
		}

		/// <summary>
		/// Requires a TextFieldDrawer registered under typeof(TextField); otherwise the cast yields
		/// null and the call throws.
		/// </summary>
		public void SetDrawTextPos(bool drawPos)
		{
			TextFieldDrawer drawer = (TextFieldDrawer)htDrawer[typeof(TextField)];
			drawer.SetDrawTextPos(drawPos);
		}

		public bool GetDrawTextPos()
		{
			TextFieldDrawer drawer = (TextFieldDrawer)htDrawer[typeof(TextField)];
			return drawer.GetDrawTextPos();
		}

		/// <summary>
		/// The first registration for a type wins; later calls with the same type are ignored
		/// without notice.
		/// </summary>
		public void AddDrawer( Type type, IDrawer drawer)
		{
			if (! htDrawer.Contains(type))
			{
				htDrawer.Add(type, drawer);
			}
		}
		
		/// <summary>
		/// Only drawers already registered receive the resource; drawers added afterwards need a
		/// second call.
		/// </summary>
		public void SetDrawerAppTextRes(IAppTextRes appTextRes)
		{
			foreach (IDrawer drawer in htDrawer.Values)
			{
				drawer.SetAppTextRes(appTextRes);
			}
		}

		public void AddMover(Type type, IMover mover)
		{
			if (! htMover.Contains(type))
			{
				htMover.Add(type, mover);
			}
		}

		public void AddSizer(Type type, ISizer sizer)
		{
			if (! htSizer.Contains(type))
			{
				htSizer.Add(type, sizer);
			}
		}

		/// <summary>
		/// Returns null and logs an error both for a null shape and for a type with no registered
		/// drawer, so callers must check the result.
		/// </summary>
		public IDrawer GetDrawer(IShape shape)
		{
			if (shape != null)
			{
				Type t = shape.GetType();
				if (htDrawer.Contains(t))
				{
					return (IDrawer)htDrawer[t];
				}
			}
			Logger.Instance().Log(Logger.Severity.Error, "ShapeToolBox::GetDrawer(): Drawer not present: " + shape);
			return null;
		}

		public IMover GetMover(IShape shape)
		{
			if (shape != null)
			{
				Type t = shape.GetType();
				if (htMover.Contains(t))
				{
					return (IMover)htMover[t];
				}
			}
			Logger.Instance().Log(Logger.Severity.Error, "ShapeToolBox::GetMover(): Mover not present: " + shape);
			return null;
		}

		public ISizer GetSizer(IShape shape)
		{
			if (shape != null)
			{
				Type t = shape.GetType();
				if (htSizer.Contains(t))
				{
					return (ISizer)htSizer[t];
				}
			}
			Logger.Instance().Log(Logger.Severity.Error, "ShapeToolBox::GetSizer(): Sizer not present: " + shape);
			return null;		
		}

		public void	RegisterEventHandler(ShapeChange handler)
		{
			onShapeChanged.RegisterEventHandler(handler);
		}

		public void OnShapeChanged()
		{
			onShapeChanged.FireEvent();
		}

		public void SetLayerManager(ILayerManager layerMgr)
		{
			this.layerMgr = layerMgr;
		}

		public Rectangle[] GetSizerRectangles(IShape shape)
		{
			return null;
		}

		/// <summary>
		/// Builds the path from the unrotated bounding box converted to pixels. Only Rect, Ellipse
		/// and Circle get a path, and Circle uses the same ellipse call. For any other shape the
		/// path is disposed and null returned. A returned path belongs to the caller, who must
		/// dispose it.
		/// </summary>
		public GraphicsPath GetGraphicsPath(IShape shape)
		{
			if (shape == null) return null;
			GraphicsPath path = new GraphicsPath();

			Rectangle rect = shape.GetBoundingRectNotRotated();
			rect  = drawTool.ConvertToPixelRect(rect);
			if (IsRect(shape))
			{
				path.AddRectangle(rect);
			}
			else if (IsEllipse(shape))
			{
				path.AddEllipse(rect);
			}
			else if (IsCircle(shape))
			{
				path.AddEllipse(rect);
			}
			else
			{
				path.Dispose();
				return null;
			}

			return path;
		}

		/// <summary>
		/// The angle is negated and the rotation is centred on DrawingTools.GetSrcPoint of the
		/// bounding rect, so applying this matrix turns the drawing by the shape's angle about that
		/// point.
		/// </summary>
		public Matrix GetRotateMatrix(IShape shape)
		{
			// negative: clockwise
			float angle = -shape.GetAngle();	

			Rectangle rect = shape.GetBoundingRect();
			Point pt = DrawingTools.GetSrcPoint(rect);

			Matrix mtx = new Matrix();
			mtx.RotateAt(angle, pt, MatrixOrder.Append);
			return mtx;
		}

		/// <summary>
		/// Integer division rounds the centre down: X 10 with Width 5 gives 12.
		/// </summary>
		public Point GetCenterPoint(IShape shape)
		{
			Rectangle rect = shape.GetBoundingRect();
			Point center = new Point(rect.X + rect.Width/2, rect.Y + rect.Height/2);
			return center;
		}

		/// <summary>
		/// The type checks compare exact types, so an instance of a derived class answers false.
		/// </summary>
		public bool IsRect(object theObject)
		{
			if (theObject == null) return false;
			if (theObject.GetType() == typeof(Rect))
			{
				return true;
			}
			return false;
		}

		public bool IsEllipse(object theObject)
		{
			if (theObject == null) return false;
			if (theObject.GetType() == typeof(Ellipse))
			{
				return true;
			}
			return false;
		}

		public bool IsCircle(object theObject)
		{
			if (theObject == null) return false;
			return (theObject.GetType() == typeof(Circle));
		}

		public bool IsConstText(object theObject)
		{
			if (theObject == null) return false;
			return (theObject.GetType() == typeof(ConstText));
		}

		public bool IsDecoLine(object theObject)
		{
			if (theObject == null) return false;
			return (theObject.GetType() == typeof(DecoLine));
		}

		public bool IsTextField(object theObject)
		{
			if (theObject == null) return false;
			return (theObject.GetType() == typeof(TextField));
		}

		public bool IsSymbol(object theObject)
		{
			if (theObject == null) return false;
			return (theObject.GetType() == typeof(Symbol));
		}

		public bool IsFormular(object theObject)
		{
			if (theObject == null) return false;
			return (theObject.GetType() == typeof(Formular));
		}

		public bool IsCustom(object theObject)
		{
			if (theObject == null) return false;
			return (theObject.GetType() == typeof(CustomShape));
		}

		public bool IsGroup(object theObject)
		{
			if (theObject == null) return false;
			return (theObject.GetType() == typeof(GroupShape));
		}

		/// <summary>
		/// Custom shapes never offer resize handles. The bounding rect is grown by the frame size
		/// before the handles are laid out, width 18. The loop index selects the SizerType, so the
		/// switch order must match the order of handles returned.
		/// </summary>
		public SizerType	GetSizerType(Point p, IShape shape)
		{
			if (shape == null || IsCustom(shape)) return SizerType.None;

			Rectangle rect = shape.GetBoundingRect();
			rect.Inflate(drawTool.FrameSize, drawTool.FrameSize);

			Rectangle[] rectangles = GetResizerHandles(shape, rect, 18);

			int i = 0;
			foreach(Rectangle r in rectangles)
			{
				if (drawTool.CatchRectangle(r, p))
				{
					switch(i)
					{
						case 0:	return SizerType.TopLeft;
						case 1:	return SizerType.Top;
						case 2:	return SizerType.TopRight;
						case 3:	return SizerType.Right;
						case 4:	return SizerType.Left;
						case 5:	return SizerType.BottomLeft;
						case 6:	return SizerType.Bottom;
						case 7:	return SizerType.BottomRight;
					}
				}
				i++;
			}
			return SizerType.None;
		}

		// For Sizer of symbols scaling proportional
		// Suppress dragging sizers
		public static Rectangle[] GetResizerHandles(IShape shape, Rectangle rect, int width)
		{
			Rectangle[] handles = DrawingTools.GetResizerHandles(rect, width);
			if (shape != null && shape.GetShapeType() == "Symbol")
			{
				Rectangle empty = new Rectangle(0, 0, 0, 0);

				handles[0]	= empty;
				handles[2]	= empty;
				handles[5]	= empty;
				handles[7]	= empty;
			}
			return handles;
		}

		// 리사이즈 박스에 의한 위치 조정
		// 끝점이 객체 내부로 들어가지 않도록 한다
		public static Point CheckResizePoints(Point curPoint, Rectangle boundRect, SizerType sizerType)
		{
			// Keeps the dragged point from crossing the edge the code checks for that handle. For
			// TopLeft with bounds (10,10,100,50), Right is 110 and Bottom is 60, so (120,70) is
			// clamped to (109,59). Right keeps X below Right and Left keeps X above Left, exactly
			// as written.
			switch(sizerType)
			{
				case SizerType.TopLeft :
					if (curPoint.X >= boundRect.Right)
					{
						curPoint.X = boundRect.Right - 1;
					}
					if (curPoint.Y >= boundRect.Bottom)
					{
						curPoint.Y = boundRect.Bottom - 1;
					}
					break;

				case SizerType.Top :		
					if (curPoint.Y >= boundRect.Bottom)
					{
						curPoint.Y = boundRect.Bottom - 1;
					}
					break;

				case SizerType.TopRight :		
					if (curPoint.X <= boundRect.Left)
					{
						curPoint.X = boundRect.Left + 1;
					}
					if (curPoint.Y >= boundRect.Bottom)
					{
						curPoint.Y = boundRect.Bottom - 1;
					}
					break;

				case SizerType.Right :		
					if (curPoint.X >= boundRect.Right)
					{
						curPoint.X = boundRect.Right - 1;
					}
					break;

				case SizerType.Left :		
					if (curPoint.X <= boundRect.Left)
					{
						curPoint.X = boundRect.Left + 1;
					}
					break;
				}

			// Bottom handles are clamped in a second switch; None and top or side types pass
			// through unchanged here.
			switch(sizerType)
			{
				case SizerType.BottomLeft :
					if (curPoint.X >= boundRect.Right)
					{
						curPoint.X = boundRect.Right - 1;
					}
					if (curPoint.Y <= boundRect.Top)
					{
						curPoint.Y = boundRect.Top + 1;
					}
					break;

				case SizerType.Bottom :		
					if (curPoint.Y <= boundRect.Top)
					{
						curPoint.Y = boundRect.Top + 1;
					}
					break;

				case SizerType.BottomRight :		
					if (curPoint.X <= boundRect.Left)
					{
						curPoint.X = boundRect.Left + 1;
					}
					if (curPoint.Y <= boundRect.Top)
					{
						curPoint.Y = boundRect.Top + 1;
					}
					break;
			}
			return curPoint;	
		}	// CheckResizePoints()

		//////////////////////////////////////////////////////////////////////
		// 마우스 드래깅에 의한 사각형의 변형
		public static Rectangle GetResizeRectangle(Rectangle boundRect, Point curPoint, Point basePoint, 
							SizerType sizerType)
		{
			// Both points are clamped first, so the delta is measured between already limited
			// positions.
			curPoint = CheckResizePoints(curPoint, boundRect, sizerType);
			basePoint = CheckResizePoints(basePoint, boundRect, sizerType);

			// The delta is base minus current, so dragging up or left makes it positive. With
			// bounds (10,10,100,50), a TopLeft drag from (10,10) to (5,8) gives nPosX 5 and nPosY
			// 2, producing (5,8,105,52).
			int nPosX = basePoint.X - curPoint.X;
			int nPosY = basePoint.Y - curPoint.Y;

			// No movement returns the original rectangle unchanged; SizerType.None also falls
			// through to it below.
			if (nPosX == 0 & nPosY == 0) return boundRect;

			switch(sizerType)
			{
				case SizerType.TopLeft :
					return new Rectangle(boundRect.X-nPosX, boundRect.Y-nPosY, 
						boundRect.Width+nPosX, boundRect.Height+nPosY);
					
				case SizerType.Top :		
					return new Rectangle(boundRect.X, boundRect.Y-nPosY,
						boundRect.Width, boundRect.Height+nPosY);

				case SizerType.TopRight :		
					return new Rectangle(boundRect.X, boundRect.Y-nPosY,
						boundRect.Width-nPosX, boundRect.Height+nPosY);

				case SizerType.Right :		
					return new Rectangle(boundRect.X-nPosX, boundRect.Y, 
						boundRect.Width+nPosX, boundRect.Height);

				case SizerType.Left :		
					return new Rectangle(boundRect.X, boundRect.Y,
						boundRect.Width-nPosX, boundRect.Height);

				case SizerType.BottomLeft :
					return new Rectangle(boundRect.X-nPosX, boundRect.Y, 
						boundRect.Width+nPosX, boundRect.Height-nPosY);

				case SizerType.Bottom :		
					return new Rectangle(boundRect.X, boundRect.Y,
						boundRect.Width, boundRect.Height-nPosY);

				// Example: BottomRight dragged from (110,60) to (120,65) gives deltas -10 and -5,
				// so the size becomes 110 by 55.
				case SizerType.BottomRight :		
					return new Rectangle(boundRect.X, boundRect.Y,
						boundRect.Width-nPosX, boundRect.Height-nPosY);
			}
			return boundRect;

		}	// GetResizeRectangle()

		// 축소, 확대를 구분하기 위한 거리
		public static int GetDistanceExt(Point basePoint, Point curPoint, SizerType sizerType)
		{
			int nPosX = curPoint.X - basePoint.X;
			int nPosY = curPoint.Y - basePoint.Y;
			// Euclidean distance rounded to the nearest integer: a move of (3,4) gives 5.
			double h = nPosX*nPosX + nPosY*nPosY;
			int distance = (int)(Math.Sqrt(h)+0.5);

			// The sign turns negative when the move matches the tested direction for the handle. A
			// (3,4) move gives -5 for TopLeft because X grew, and +5 for BottomRight. Types not
			// listed keep the positive value.
			if (sizerType == SizerType.TopLeft)
			{
				if (nPosX > 0 || nPosY > 0) distance = -distance;
			}
			else if (sizerType == SizerType.Top)
			{
				if (nPosY > 0) distance = -distance;
			}
			else if (sizerType == SizerType.TopRight)
			{
				if (nPosX < 0 || nPosY > 0) distance = -distance;
			}
			else if (sizerType == SizerType.Right)
			{
				if (nPosX > 0) distance = -distance;
			}
			else if (sizerType == SizerType.Left)
			{
				if (nPosX < 0) distance = -distance;
			}
			else if (sizerType == SizerType.BottomLeft)
			{
				if (nPosX > 0 || nPosY < 0) distance = -distance;
			}
			else if (sizerType == SizerType.Bottom)
			{			
				if (nPosY < 0) distance = -distance;
			}
			else if (sizerType == SizerType.BottomRight)
			{
				if (nPosX < 0 || nPosY < 0) distance = -distance;
			}
			return distance;

		}	// GetDistanceExt()

		//////////////////////////////////////////////////////////////////////
		public int GetArea(IShape shape)
		{
			// Uses the bounding rect, so a rotated or non-rectangular shape reports its box area,
			// not its true area.
			Rectangle rect = shape.GetBoundingRect();
			return rect.Width * rect.Height;
		}

		/// <summary>
		/// The shape itself comes first, followed by its children; a null shape throws.
		/// </summary>
		public ArrayList GetAllShapes(IShape shape)
		{
			ArrayList lst = new ArrayList();
			lst.Add(shape);
			lst.AddRange(shape.GetChildren());
			return lst;
		}

		//////////////////////////////////////////////////////////////////////
		// TextField의 조건
		// IsTextField()
		// IsReadonly()
		// 해당 좌표에 위치함.
		public IShape FindTextField(IPage page, Point pt)
		{
			if (page != null)
			{
				foreach(ILabel label in page.GetLabels())
				{
					foreach(IShape shape in label.GetShapes(true, false))
					{
						if (IsTextField(shape) && shape.IsReadOnly)
						{
							Rectangle rect = shape.GetBoundingRect();
							if (rect.Contains(pt))
							{
								return shape;
							}
						}
					}
				}
				// Page-level shapes match any text field, read-only or not; labels are searched
				// first, and the first hit in iteration order wins.
				foreach(IShape shape in page.GetShapes())
				{
					if (IsTextField(shape))
					{
						Rectangle rect = shape.GetBoundingRect();
						if (rect.Contains(pt))
						{
							return shape;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A null list gives an empty list, not null.
		/// </summary>
		public ArrayList GetTextFields(ArrayList shapes)
		{
			ArrayList textFields = new ArrayList();
			if (shapes != null)
			{
				foreach (IShape shape in shapes)
				{
					if (IsTextField(shape))
					{
						textFields.Add(shape);
					}
				}
			}
			return textFields;
		}

		//////////////////////////////////////////////////////////////////////
		public void RecreateImages(IDocument doc)
		{
			// Clearing must come before creating so stale images are dropped before new ones are
			// built.
			ClearImage(doc);
			CreateImages(doc);
		}

		public void RecreateImages(IModel model)
		{
			ClearImage(model);
			CreateImages(model);
		}

		public void ClearImage(IDocument doc)
		{
			if (doc != null)
			{
				ImageManager imgMgr = ImageManager.Instance();
				foreach(ILabel label in doc.GetLabels())
				{
					imgMgr.RemoveImages(label);
				}
			}
		}

		public void ClearImage(IModel model)
		{
			if (model != null)
			{
				ImageManager imgMgr = ImageManager.Instance();
				// Only CustomShape objects found in the model lose their images; other objects are
				// skipped.
				foreach(object obj in model.GetAllObjects())
				{
					if (obj is CustomShape)
					{
						imgMgr.RemoveImage(obj as CustomShape);
					}
				}
			}
		}

		public void ClearImage(ILabel label)
		{
			ImageManager imgMgr = ImageManager.Instance();
			imgMgr.RemoveImages(label);
		}

		/// <summary>
		/// No null check here; the public RecreateImages has already passed ClearImage, which
		/// tolerates null, but this call does not.
		/// </summary>
		private void CreateImages(IDocument doc)
		{
			foreach(ILabel label in doc.GetLabels())
			{
				CreateImages(label);
			}
		}

		private void CreateImages(IModel model)
		{
			if (model != null)
			{
				foreach(object obj in model.GetAllObjects())
				{
					if (obj is CustomShape)
					{
						CreateImages(obj as CustomShape);
					}
				}
			}
		}

		private void CreateImages(ILabel label)
		{
			if (label != null)
			{
				ArrayList shapes = label.GetShapes(true, false);
				foreach(IShape shape in shapes)
				{
					CreateImages(shape);
				}
			}
		}

		// CustomDrawer.InitImage()
		private void CreateImages(IShape shape)
		{
			// GetDrawer logs an error for every shape type without a drawer, so shapes with no
			// drawer produce log entries here. Only CustomDrawer instances build an image.
			if (shape != null)
			{
				IDrawer drawer = GetDrawer(shape);
				if (drawer != null && drawer is CustomDrawer)
				{
					CustomDrawer dr = drawer as CustomDrawer;
					dr.InitImage(shape);
				}
			}
		}

		//////////////////////////////////////////////////////////////////////
		public IShape CreateRect(ILabel label, int width, int height, Point srcPoint)
		{	
			return new Rect(label, width, height, srcPoint);
		}

		public IShape CreateFormular(ILabel label, int width, int height, Point srcPoint)
		{
			return new Formular(label, width, height, srcPoint);
		}

		public IShape CreateCircle(ILabel label, int radius, Point srcPoint)
		{	
			return new Circle(label, radius, srcPoint);
		}

		public IShape CreateEllipse(ILabel label, int width, int height, Point srcPoint)
		{	
			return new Ellipse(label, width, height, srcPoint);
		}

		public IShape CreateConstText(ILabel label, int width, int height, Point srcPoint, string text)
		{	
			return new ConstText(label, width, height, srcPoint, text);
		}

		public IShape CreateDecoLine(ILabel label, int width, int height, Point srcPoint)
		{	
			return new DecoLine(label, width, height, srcPoint);
		}
		
		public IShape CreateTextField(ILabel label, int width, int height, Point srcPoint)
		{
			// Text fields always start with an empty string as their text.
			return new TextField(label, width, height, srcPoint, "");
		}

		public IShape CreateSymbol(Image image, Point srcPoint)
		{	
			return new Symbol(image, srcPoint);
		}

		public IShape CreateSymbol(string file, Point srcPoint)
		{
			// An empty path returns null; any exception while loading the bitmap is swallowed and
			// also returns null.
			if ("" != file)
			{
				try
				{
					Image image = new Bitmap(file);
					if (image != null)
					{
						return new Symbol(image, srcPoint);
					}
				}
				catch
				{
				}
			}
			return null;
		}

		public IShape	CreateGroup(ILabel label, ArrayList shapes)
		{
			return new GroupShape(label, shapes);
		}

		/// <summary>
		/// Needs a label and a layer manager set through SetLayerManager, otherwise null. Shapes
		/// whose layer is unknown are logged and left out, as are shapes on inactive layers.
		/// </summary>
		public IShape	CreateVisibleGroup(ILabel label)
		{
			if (label != null & layerMgr != null)
			{
				ArrayList shapes = new ArrayList();
				foreach(IShape shape in label.GetShapes(true, false))
				{
					ILayer layer = layerMgr.GetLayer(shape);
					if (layer == null)
					{
						Logger.Instance().Log(Logger.Severity.Error,
							string.Format("::CreateVisibleGroup() Layer undefined: {0} ID: {1}", shape.ToString(), shape.GetHashCode().ToString()));
					}
					if (layer != null && layer.IsActive)
					{
						shapes.Add(shape);
					}
				}
				return CreateGroup(label, shapes);
			}
			return null;
		}

		//////////////////////////////////////////////////////////////////////
		public void AlignTop(ArrayList shapes)
		{
			// The first shape is the reference and stays put; each other shape is moved vertically
			// so its top matches. A reference top of 20 moves a shape at 35 by -15. Every shape
			// needs a registered mover, since GetMover's result is used without a check.
			if (shapes == null) return;
			
			// -1 marks that no reference has been taken yet.
			int top = -1;
			foreach(IShape shape in shapes)
			{
				if (top == -1)
				{
					top = shape.GetBoundingRect().Y;
				}
				else
				{
					int y = top - shape.GetBoundingRect().Y;
					GetMover(shape).Move(shape, 0, y);
				}
			}
		}

		public void AlignBottom(ArrayList shapes)
		{
			if (shapes == null) return;
			
			// Aligns bottoms (Y plus Height) to the first shape's bottom, moving only vertically.
			int bottom = -1;
			foreach(IShape shape in shapes)
			{
				Rectangle rect = shape.GetBoundingRect();
				if (bottom == -1)
				{
					bottom = rect.Y + rect.Height;
				}
				else
				{
					int y = bottom - (rect.Y + rect.Height);
					GetMover(shape).Move(shape, 0, y);
				}
			}
		}

		public void AlignLeft(ArrayList shapes)
		{
			if (shapes == null) return;
			
			// Horizontal counterpart of AlignTop: left edges are matched to the first shape's X.
			int left = -1;
			foreach(IShape shape in shapes)
			{
				if (left == -1)
				{
					left = shape.GetBoundingRect().X;
				}
				else
				{
					int x = left - shape.GetBoundingRect().X;
					GetMover(shape).Move(shape, x, 0);
				}
			}
		}

		public void AlignRight(ArrayList shapes)
		{
			if (shapes == null) return;
			
			// Matches right edges (X plus Width) to the first shape's right edge.
			int right = -1;
			foreach(IShape shape in shapes)
			{
				Rectangle rect = shape.GetBoundingRect();
				if (right == -1)
				{
					right = rect.X + rect.Width;
				}
				else
				{
					int x = right - (rect.X + rect.Width);
					GetMover(shape).Move(shape, x, 0);
				}
			}
		}

		/// <summary>
		/// Fewer than two shapes do nothing. Each later shape moves horizontally by the negated
		/// difference between its centre and the first shape's centre.
		/// </summary>
		public void CenterHorizontal(ArrayList shapes)
		{
			if (shapes == null || shapes.Count <= 1) return;
			
			IShape first = (IShape)shapes[0];
			Point pt		= GetCenterPt(first.GetBoundingRect());

			for (int i = 1; i < shapes.Count; i++)
			{
				IShape shape = (IShape)shapes[i];
				Point pt1 = GetCenterPt(shape.GetBoundingRect());
				int x = pt1.X - pt.X;
				GetMover(shape).Move(shape, -x, 0);
			}
		}

		public void CenterVertical(ArrayList shapes)
		{
			if (shapes == null || shapes.Count <= 1) return;
			
			IShape first = (IShape)shapes[0];
			Point pt		= GetCenterPt(first.GetBoundingRect());

			for (int i = 1; i < shapes.Count; i++)
			{
				IShape shape = (IShape)shapes[i];
				Point pt1 = GetCenterPt(shape.GetBoundingRect());
				int y = pt1.Y - pt.Y;
				GetMover(shape).Move(shape, 0, -y);
			}
		}

		/// <summary>
		/// Same rounding as GetCenterPoint; it takes a rectangle directly so static code can use
		/// it.
		/// </summary>
		internal static Point GetCenterPt(Rectangle rect)
		{
			int x = rect.Left + rect.Width / 2;
			int y = rect.Top + rect.Height / 2;
			return new Point(x, y);
		}

		// Append Objects Horizontally
		public void AppendShapesHorizontal(ArrayList shapes)
		{
			// Each shape is placed against the previous one in list order. Each step reads the
			// previous shape's rect after it has already moved, so the shapes form a chain. Shape
			// i+1's left goes to shape i's right, and its top to shape i's top.
			if (shapes != null)
			{
				for(int i = 0; i < shapes.Count - 1; i++)
				{
					Rectangle rect1 = ((IShape)shapes[i]).GetBoundingRect();
					Rectangle rect2 = ((IShape)shapes[i + 1]).GetBoundingRect();

					int x = rect1.Right - rect2.X;
					int y = rect1.Y - rect2.Y;

					IShape shape = (IShape)shapes[i + 1];
					GetMover(shape).Move(shape, x, y);
				}
			}
		}

		// Append Objects Vertically
		public void AppendShapesVertical(ArrayList shapes)
		{
			if (shapes != null)
			{
				// Vertical counterpart: each next shape gets the previous left edge and starts at
				// the previous bottom.
				for(int i = 0; i < shapes.Count - 1; i++)
				{
					Rectangle rect1 = ((IShape)shapes[i]).GetBoundingRect();
					Rectangle rect2 = ((IShape)shapes[i + 1]).GetBoundingRect();

					int x = rect1.Left - rect2.Left;
					int y = rect1.Bottom - rect2.Top;

					IShape shape = (IShape)shapes[i + 1];
					GetMover(shape).Move(shape, x, y);
				}
			}
		}

		// Arrange Objects Horizontally with same horizontal spacing
		public void ArrangeHorizontal(ArrayList shapes)
		{
			// At least three shapes are needed, since the first and the outer extent stay fixed
			// and only the gaps are shared out.
			if (null == shapes || shapes.Count <= 2) return;

			int distance = 0;									// Spacing between two objects
			// 999999 and 0 are starting values for the minimum and maximum scan; coordinates
			// outside that range are not covered by them.
			int left  = 999999, right = 0, totalWidth = 0;		// Left and right end of wholes

			foreach (IShape shape in shapes)
			{
				Rectangle rect = shape.GetBoundingRect();
				if (rect.Left < left) left = rect.Left;
				if (rect.Right > right) right = rect.Right;
				totalWidth += rect.Width;
			}

			// The free span is split evenly over the gaps and rounded. Three shapes 10 wide
			// spanning 0 to 100 give (100 - 30) / 2 = 35. If the shapes overlap so the result is
			// not positive, they are simply appended edge to edge.
			distance = (int)(((double)(right - left - totalWidth)/ (double)(shapes.Count -1)) + 0.5);
			if (distance <= 0)
			{
				AppendShapesHorizontal(shapes);
				return;
			}

			// Shapes are placed in list order, not sorted by position; the first shape stays and
			// every other one is moved to the previous right edge plus the gap.
			for (int i = 1; i < shapes.Count; i++)
			{
				IShape shape1 = (IShape)shapes[i - 1];
				IShape shape2 = (IShape)shapes[i];

				Rectangle rect1 = shape1.GetBoundingRect();
				Rectangle rect2 = shape2.GetBoundingRect();

				int left1  = rect1.Right  + distance;
				int x =  left1 - rect2.X;
				GetMover(shape2).Move(shape2, x, 0);
			}
		}

		// Arrange Objects Vertically with same vertical spacing
		public void ArrangeVertical(ArrayList shapes)
		{
			// Vertical counterpart of ArrangeHorizontal, using tops, bottoms and heights.
			if (null == shapes || shapes.Count <= 2) return;

			int distance = 0;									// Spacing between two objects
			int top  = 999999, bottom = 0, totalHeight = 0;		// Top and bottom end of wholes

			foreach (IShape shape in shapes)
			{
				Rectangle rect = shape.GetBoundingRect();
				if (rect.Top < top) top = rect.Top;
				if (rect.Bottom > bottom) bottom = rect.Bottom;
				totalHeight += rect.Height;
			}

			distance = (int)(((double)(bottom - top - totalHeight)/ (double)(shapes.Count -1))  + 0.5);
			if (distance <= 0)
			{
				AppendShapesVertical(shapes);
				return;
			}

			for (int i = 1; i < shapes.Count; i++)
			{
				IShape shape1 = (IShape)shapes[i - 1];
				IShape shape2 = (IShape)shapes[i];

				Rectangle rect1 = shape1.GetBoundingRect();
				Rectangle rect2 = shape2.GetBoundingRect();
				int top1 = rect1.Bottom + distance;
				int y = top1 - rect2.Top ;
				GetMover(shape2).Move(shape2, 0, y);
			}
		}

		/// <summary>
		/// Every shape after the first is resized by the width difference to the first. A 60 wide
		/// reference and a 45 wide shape give +15. A sizer must be registered for each shape type.
		/// </summary>
		public void MakeSameWidth(ArrayList shapes)
		{
			if (!(null == shapes) && shapes.Count  > 1)
			{
				Rectangle rect = ((IShape)shapes[0]).GetBoundingRect();

				for(int i = 1; i < shapes.Count; i++)
				{
					Rectangle rect1 = ((IShape)shapes[i]).GetBoundingRect();
					int x = rect.Width - rect1.Width;
					IShape shape = (IShape)shapes[i];
					GetSizer(shape).Resize(shape, x, 0);
				}
			}
		}

		/// <summary>
		/// Same as MakeSameWidth but passes the height difference as the vertical resize amount.
		/// </summary>
		public void MakeSameHeight(ArrayList shapes)
		{
			if (!(null == shapes) && shapes.Count  > 1)
			{
				Rectangle rect = ((IShape)shapes[0]).GetBoundingRect();

				for(int i = 1; i < shapes.Count; i++)
				{
					Rectangle rect1 = ((IShape)shapes[i]).GetBoundingRect();
					int y = rect.Height - rect1.Height;
					IShape shape = (IShape)shapes[i];
					GetSizer(shape).Resize(shape, 0, y);
				}
			}
		}

		//////////////////////////////////////////////////////////////////////
		public void ToBack(ILabel label, ArrayList selectedShapes)
		{
			// Rebuilds the label's shape list with the selected shapes at the start and the rest
			// after them in their former order. Selected shapes are added as given, even if they
			// were not among the label's shapes.
			if (label == null || selectedShapes == null) return;

			// The copy keeps the original order available after the label has been emptied.
			ArrayList orgShapes = new ArrayList(label.GetShapes(true, false));
			foreach (IShape shape in orgShapes)
			{
				label.RemoveShape(shape);
			}
			label.AddShapes(selectedShapes);
			foreach (IShape shape in orgShapes)
			{
				if (!selectedShapes.Contains(shape))
				{
					label.AddShape(shape);
				}
			}
		}

		/// <summary>
		/// Each shape is removed and then all are re-added at the end of the label's list, in the
		/// order of the given list. A null label or list throws.
		/// </summary>
		public void ToFront(ILabel label, ArrayList shapes)
		{
			foreach(IShape shape in shapes)
			{
				label.RemoveShape(shape);
			}
			label.AddShapes(shapes);
		}
	}
}
