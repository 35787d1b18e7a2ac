/*
 * Tracks mouse interaction with shapes and labels on a workbench. The item under the pointer is
 * caught and outlined, clicks or a rubber-band rectangle turn caught items into a selection, and
 * the selection is moved or resized by deltas from a saved base point. Shift extends or trims the
 * selection instead of replacing it. Callers must set the workbench before catching or moving, and
 * call SaveBasePt before moving or resizing. The selection-changed event is static, shared by
 * every instance and raised without a null check, so a handler must be registered before the first
 * selection change.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;
using Galrano.Interfaces;
using Galrano.UI_Utils;
using Galrano.UI_Utils.Controls;
using Galrano.Utils;
using Galrano.Label_Utils;
using Galrano.GraphicTools;
using Galrano.Document;

namespace Galrano.UI_Label
{
	#region Delegates and Events
	/// <summary>
	/// Lazily created single instance whose handlers receive the page list passed to FireEvent;
	/// with no handlers, firing does nothing.
	/// </summary>
	public sealed class PageSelectionChangedEvent
	{
		private event PageSelectionChange OnPageSelectionChanged;
		private static PageSelectionChangedEvent theInstance = null;

		private PageSelectionChangedEvent()
		{}
		
		public static PageSelectionChangedEvent Instance()
		{
			if(theInstance == null)
			{
				theInstance = new PageSelectionChangedEvent();
			}
			return theInstance;
		}

		public void FireEvent(System.Collections.ArrayList pages)
		{
			if(OnPageSelectionChanged != null)
			{
				OnPageSelectionChanged(pages);
			}
		}

		public void RegisterEventHandler(PageSelectionChange handler)
		{
			OnPageSelectionChanged += handler;
		}
	}
	
	/// <summary>
	/// Unlike the page event this is not a singleton, so each instance keeps its own handlers.
	/// </summary>
	public class TabSelectionChangedEvent
	{
		private event TabSelectionChange OnTabSelectionChanged;

		public void FireEvent()
		{
			if(OnTabSelectionChanged != null)
			{
				OnTabSelectionChanged();
			}
		}

		public void RegisterEventHandler(TabSelectionChange handler)
		{
			OnTabSelectionChanged += handler;
		}
	}

	#endregion Delegates and Events

	public class MouseHandling
	{
		private static event SelectionChange onSelectionChanged;

		private System.Collections.ArrayList selectedShapes;
		private System.Collections.ArrayList selectedLabels;
		/// <summary>
		/// The item under the pointer, outlined but not necessarily selected.
		/// </summary>
		private IShape catchedShape;
		private ILabel catchedLabel;
		public  MouseMode mode = MouseMode.Catch;
		public  Point basePoint = new Point();
		/// <summary>
		/// basePoint is in the units callers pass to MoveSelection and ResizeSelection;
		/// basePointPixel is the press point in workbench pixels, used by the rubber band.
		/// </summary>
		public  Point basePointPixel = new Point();

		private DrawingTools drawTools;
		private IShapeToolBox shapeTools;
		private IModelToolBox modelTools;

		/// <summary>
		/// Holds screen coordinates while dragging, and the millimetre rectangle after
		/// CatchInsideRect.
		/// </summary>
		private System.Drawing.Rectangle catchRect = new System.Drawing.Rectangle();

		private Workbench workbench;
		private UIToolBox uiTools;
		private IDocument doc;
		private Graphics g;
		private ILabel foundLabel;
		private IShape foundShape;
		private IShape newShape;

		public MouseHandling()
		{
			selectedShapes = new ArrayList();
			selectedLabels = new ArrayList();
			drawTools = DrawingTools.Instance();
			shapeTools = ShapeToolBox.Instance();
			uiTools = UIToolBox.Instance();
			modelTools = uiTools.GetModelManager().GetModelTools();
		}

		#region Setter
		public void SetWorkbench(Galrano.UI_Utils.Controls.Workbench workbench)
		{
			this.workbench = workbench;
			g = workbench.CreateGraphics();
			this.workbench.PrepareGraphics(g);
		}
		#endregion Setter

		#region Register for Events
		public void RegisterEventHandler(SelectionChange handler)
		{
			onSelectionChanged += handler;
		}
		#endregion Register for Events

		#region Catch, Select & Move Shapes
		public bool CatchLabel(Point pt)
		{
			doc = uiTools.GetDocument();
			if(doc == null)
			{
				return false;
			}
			Graphics g = workbench.CreateGraphics();
			workbench.PrepareGraphics(g);
			foundLabel = doc.FindLabel(pt);
			SetCatchedLabel(foundLabel, g);
			g.Dispose();

			if(catchedLabel == null)
				return false;
			else
				return true;
		}

		/// <summary>
		/// Switching to another label clears the old one and invalidates the workbench, so the
		/// repaint erases its outline; only unselected labels get the steel-blue outline.
		/// </summary>
		private void SetCatchedLabel(ILabel label, Graphics g)
		{
			if(label != null)
			{
				if(catchedLabel != label)
				{
					ClearCatchedLabel();
				}
				if(!selectedLabels.Contains(label))
				{
					newShape = shapeTools.CreateVisibleGroup(label);
					IDrawer drawer = shapeTools.GetDrawer(newShape);
					if(drawer != null)
						drawer.DrawCatched(newShape, g, System.Drawing.Color.SteelBlue);
				}

				catchedLabel = label;
			}
			else
				ClearCatchedLabel();
		}

		private void ClearCatchedLabel()
		{
			catchedLabel = null;
			workbench.Invalidate();
		}

		/// <summary>
		/// Page shapes are searched before label shapes, so a page shape wins where both lie under
		/// the point.
		/// </summary>
		public bool CatchShape(Point pt)
		{
			doc = uiTools.GetDocument();
			if(doc == null)
			{
				return false;
			}
			IPage page = doc.GetCurrentPage();
			if(page == null)
			{
				return false;
			}
			
			Graphics g = workbench.CreateGraphics();
			workbench.PrepareGraphics(g);

			foundShape = modelTools.FindShapeInShapes(pt, page.GetShapes() );
			if(foundShape == null)
			{
				foundShape = modelTools.FindShapeInLabels(pt, page.GetLabels() );
			}

			SetCatchedShape(foundShape, g);
			g.Dispose();

			if(catchedShape != null)
				return true;
			else
				return false;
		}

		private void SetCatchedShape(IShape shape, Graphics g)
		{
			if(shape != null && IsShapeCatchable(shape))
			{
				if(catchedShape != shape)
				{
					ClearCatchedShape();
				}
				if(!selectedShapes.Contains(shape))
				{
					IDrawer drawer = shapeTools.GetDrawer(shape);
					if(drawer != null)
						drawer.DrawCatched( shape, g, System.Drawing.Color.SteelBlue );
				}
				catchedShape = shape;
				// A caught shape also catches its label, and a shape without a label clears the
				// caught label.
				SetCatchedLabel(shape.GetLabel(), g);
			}
			else
			{
				ClearCatchedShape();
			}
		}

		/// <summary>
		/// Invalidates only when something was caught, while ClearCatchedLabel always does.
		/// </summary>
		private void ClearCatchedShape()
		{
			if(catchedShape != null)
			{
				catchedShape = null;
				workbench.Invalidate();
			}
		}

		/// <summary>
		/// Text fields, symbols and constant texts are catchable only on an active layer; any other
		/// shape only when its layer Id is "layer_1"; a shape without a layer is logged and
		/// refused.
		/// </summary>
		private bool IsShapeCatchable(IShape shape)
		{
			if(shape == null)
			{
				return false;
			}

           ILayerManager lm = uiTools.GetDocumentManager().GetLayerManager();
			ILayer layer = lm.GetLayer(shape);

			if(layer != null)
			{
				if(shapeTools.IsTextField(shape) || shapeTools.IsSymbol(shape) || shapeTools.IsConstText(shape))
				{
					if(!layer.IsActive)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
				else if("layer_1" == layer.Id)
				{
					return true;
				}
			}
			else
			{
				Logger.Instance().Log(  Logger.Severity.Error, "::IsShapeCatchable() Layer undefined: " + shape.ToString() + " ID: " + shape.GetHashCode().ToString());
			}
			return false;
		}

		/// <summary>
		/// A null shape or a null or empty label list gives false.
		/// </summary>
		public bool IsShapeInLabels(IShape shape, System.Collections.ArrayList labels)
		{
			if(shape != null && labels != null && labels.Count > 0)
			{
				ArrayList shapes = new ArrayList();
				foreach(ILabel l in labels)
				{
					shapes.AddRange( l.GetShapes(true, false)  );
				}
				if(shapes.Contains(shape))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Rubber band from the press point (basePointPixel) to pt, both in workbench pixels; it is
		/// kept in screen coordinates, as CatchInsideRect reads it.
		/// </summary>
		public void RectangleCatch(Point pt)
		{
			// A reversible frame is XOR-drawn, so drawing the previous rectangle again erases it
			// before the new one is drawn.
			ControlPaint.DrawReversibleFrame(catchRect, Color.Black, FrameStyle.Dashed);
			catchRect = drawTools.GetDrawingRect(workbench.PointToScreen(basePointPixel), workbench.PointToScreen(pt));
			ControlPaint.DrawReversibleFrame(catchRect, Color.Black, FrameStyle.Dashed);
		}

		public void ClearCatchRect()
		{
			catchRect = new Rectangle();
		}

		public void CatchInsideRect()
		{
			doc = uiTools.GetDocument();
			if(doc == null)
			{
				return;
			}

			// convert point into workbench coords
			System.Drawing.Point pt1 = workbench.PointToClient(new Point(catchRect.Left, catchRect.Top));
			// Back from screen to client pixels, then to millimetres, so the rectangle matches
			// document bounds.
			pt1 = workbench.GetPoint_mm(pt1);
			System.Drawing.Point pt2 = workbench.PointToClient(new Point(catchRect.Right, catchRect.Bottom));
			pt2 = workbench.GetPoint_mm(pt2);

			catchRect = drawTools.GetDrawingRect(pt1, pt2);
			
			//if rect. is to narrow, don't catch anything
			if(catchRect.Height < 5 || catchRect.Width < 5)
			{
				return;
			}

			// if no shift key was pressed delete all previous selection
			if(Control.ModifierKeys != Keys.Shift)
			{
				ClearAll();
			}
			// try to catch inside the rectangle
			ArrayList labels = new ArrayList();
			ArrayList shapes = new ArrayList();
			foreach(ILabel l in doc.GetCurrentPage().GetLabels())
			{
				// SelectLabels does not skip duplicates, so already selected labels are filtered
				// out here.
				if(catchRect.Contains(l.GetBoundingRect()) && !selectedLabels.Contains(l))
				{
					labels.Add(l);
				}
				// The shapes of every label on the page are collected, not only those of labels
				// inside the rectangle.
				shapes.AddRange(l.GetShapes(true, false));
			}
			SelectLabels(labels);

			SelectShapesInRect(doc.GetCurrentPage().GetShapes(), catchRect);
			SelectShapesInRect(shapes, catchRect);
		}

			
		/// <summary>
		/// The test reads the catchRect field; both callers pass that same rectangle.
		/// </summary>
		private void SelectShapesInRect(System.Collections.ArrayList shapes, System.Drawing.Rectangle rect)
		{
			ArrayList catchList = new ArrayList();

			foreach(IShape s in shapes)
			{
				if(catchRect.Contains(s.GetBoundingRect()) && IsShapeCatchable(s) && !selectedShapes.Contains(s) )
				{
					catchList.Add(s);
				}
			}
			SelectShapes(catchList);
		}
	
		/// <summary>
		/// Returns true whenever a shape is caught. A selected caught shape is removed only with
		/// Shift; an unselected one replaces the selection without Shift. With nothing caught,
		/// shapes are cleared only if there is no Shift and no caught label.
		/// </summary>
		public bool SelectShape()
		{
			if(catchedShape != null)
			{	// shape is already selected - remove from list
				if(selectedShapes.Contains(catchedShape))
				{
					if(Control.ModifierKeys == Keys.Shift)
					{
						selectedShapes.Remove(catchedShape);
						onSelectionChanged();
					}
					return true;
				}
				else
				{	// Shift key wasn't pressed - delete all selected shapes
					if(Control.ModifierKeys != Keys.Shift)
					{
						ClearSelectedShapes();
						ClearSelectedLabels();
					}
					SelectShape(catchedShape);
					return true;
				}
			}
			else
			{
				// Shift key wasn't pressed - delete all selected shapes
				if(Control.ModifierKeys != Keys.Shift && catchedLabel == null)
				{
					ClearSelectedShapes();
				}
				return false;
			}
		}

		/// <summary>
		/// Duplicates are not checked here, and the event fires once for each shape added.
		/// </summary>
		public void SelectShape(IShape shape)
		{
			if(shape != null && IsShapeCatchable(shape))
			{
				selectedShapes.Add(shape);
				onSelectionChanged();
			}
		}

		public void SelectShapes(System.Collections.ArrayList shapes)
		{
			if(shapes != null)
			{
				foreach(IShape s in shapes)
				{
					SelectShape(s);
				}
			}
		}

		/// <summary>
		/// Shift-clicking a selected label unselects it together with its selected shapes; clicking
		/// empty space without Shift clears the selected labels.
		/// </summary>
		public void SelectLabel()
		{		
			if(selectedLabels.Contains(catchedLabel))
			{	// label is already selected - unselect
				if(Control.ModifierKeys == Keys.Shift)
				{
					selectedLabels.Remove(catchedLabel);
					ClearSelectedLabelShapes(catchedLabel);
					onSelectionChanged();
				}
				return; // cancel
			}
			else
			{
				if(catchedLabel != null)
				{
					// Shift key wasn't pressed - delete all selected labels
					if(Control.ModifierKeys != Keys.Shift)
					{
						ClearSelectedLabels();
						ClearSelectedShapes();
					}
					SelectLabel(catchedLabel);
				}
				else
				{
					// Shift key wasn't pressed - delete all selected labels
					if(Control.ModifierKeys != Keys.Shift)
					{
						ClearSelectedLabels();
					}
				}
			}
		}

		public void SelectLabelShapes()
		{
			foreach(ILabel l in selectedLabels)
			{
				SelectShapes(l.GetShapes(true, false));
			}
		}

		/// <summary>
		/// Skips labels already selected, while SelectLabels adds without checking and fires once,
		/// even for an empty list.
		/// </summary>
		public void SelectLabel(ILabel label)
		{
			if(label != null && !selectedLabels.Contains(label))
			{
				selectedLabels.Add(label);
				onSelectionChanged();
			}
		}

		public void SelectLabels(System.Collections.ArrayList labels)
		{
			if(labels != null)
			{
				foreach(ILabel l in labels)
				{
					selectedLabels.Add(l);
				}
				onSelectionChanged();
			}
		}

		/// <summary>
		/// deletes shapes of selected label from shape selection
		/// </summary>
		/// <param name="label"></param>
		private void ClearSelectedLabelShapes(ILabel label)
		{
			if(label != null)
			{
				foreach( IShape s in catchedLabel.GetShapes(true, false))
				{
					if(selectedShapes.Contains(s))
					{
						selectedShapes.Remove(s);
					}
				}
			}
		}
	
		/// <summary>
		/// Example: basePoint (10, 10) and pt (-3, 15) become pt (0, 15), dx -10 and dy 5.
		/// </summary>
		public void MoveSelection(Point pt, Size pageSize)
		{
			if(selectedLabels.Count > 0 || selectedShapes.Count > 0 || GetSelectedLabelShapes().Count > 0 )
			{
				if(pt.X < 0)
					pt.X = 0;

				if(pt.Y < 0)
					pt.Y = 0;

				int dx = pt.X - basePoint.X;
				int dy = pt.Y - basePoint.Y;
				
				// basePoint advances even when a move is refused, so a blocked step is not made up
				// later.
				basePoint = pt;

				MoveSelection(dx, dy, pageSize);
			}
		}

		/// <summary>
		/// Each axis is checked and moved on its own, so a blocked axis does not stop the other.
		/// </summary>
		public void MoveSelection(int dx, int dy, Size pageSize)
		{
			if(CanMoveSelectionX(dx, pageSize))
			{
				Move(dx, 0, pageSize);
			}
			if(CanMoveSelectionY(dy, pageSize))
			{
				Move(0, dy, pageSize);
			}
		}

		/// <summary>
		/// Labels move whole. A read-only label shape moves its label once; an editable label shape
		/// moves alone unless its label is selected. Page shapes move unless read-only or inside a
		/// selected label.
		/// </summary>
		private void Move(int dx, int dy, Size pageSize)
		{
			if(dx!=0 || dy!=0)
			{
				IPage page = uiTools.GetDocument().GetCurrentPage();
				if(selectedLabels.Count > 0)
				{
					foreach(ILabel l in selectedLabels)
					{
						l.Move(dx, dy, pageSize);
					}
				}
				if(selectedShapes.Count > 0)
				{
					ArrayList movedLabels = new ArrayList();
					foreach(IShape s in selectedShapes)
					{
						// A read-only label shape moves its whole label, unless that label is
						// selected or was already moved for another of its shapes.
						if(s.IsReadOnly && IsShapeInLabels(s, page.GetLabels()))// is label-shape
						{
							if(!selectedLabels.Contains( s.GetLabel() ) && !movedLabels.Contains( s.GetLabel() ))
							{
								s.GetLabel().Move(dx, dy, pageSize);
								movedLabels.Add(s.GetLabel());
							}
						}
						else
						{
							if(!s.IsReadOnly && IsShapeInLabels(s, page.GetLabels()))
							{
								if(!selectedLabels.Contains( s.GetLabel() ))
								{
									shapeTools.GetMover(s).Move(s, dx, dy);
								}
							}
						}
					}
				}
					
				foreach(IShape s in selectedShapes)
				{
					if( page.GetShapes().Contains(s) && !IsShapeInLabels(s, selectedLabels ) && !s.IsReadOnly )
					{
						shapeTools.GetMover(s).Move(s, dx, dy);
					}
				}
				workbench.Invalidate();
			}
		}

		/// <summary>
		/// A dx of 0 returns false, so Move is skipped. A selection partly off the left edge may
		/// move right, and one partly off the right edge may move left, without bounds. Otherwise,
		/// example: X 5 with dx -8 gives -3 and is refused.
		/// </summary>
		private bool CanMoveSelectionX(int dx, Size pageSize)
		{
			if(dx == 0)
			{
				return false;
			}

			Rectangle rect = GetSelectionRect();
			if( rect.X < 0 && dx > 0 || (rect.X+rect.Width) > pageSize.Width && dx < 0)
			{	// object is partially outside the page. move only inside
			}
			else
			{
				if(rect.X + dx < 0)
				{
					return false;
				}
				if(rect.X + rect.Width + dx > pageSize.Width)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Same rule as CanMoveSelectionX, applied to Y and page height.
		/// </summary>
		private bool CanMoveSelectionY(int dy, Size pageSize)
		{
			if(dy == 0)
			{
				return false;
			}

			Rectangle rect = GetSelectionRect();
			if( rect.Y < 0 && dy > 0 || (rect.Y+rect.Height) > pageSize.Height && dy < 0)
			{	// object is partially outside the page. move only inside
			}
			else
			{
				if(rect.Y + dy < 0)
				{
					return false;
				}
				if(rect.Y + rect.Height + dy > pageSize.Height)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Bounds of the selected labels, the labels of read-only selected label shapes, and the
		/// editable selected shapes outside selected labels; a label listed twice does not change
		/// the result.
		/// </summary>
		private Rectangle GetSelectionRect()
		{
			// Start values for the minimum and maximum; with nothing selected the result has a
			// negative size, but MoveSelection calls this only when something is selected.
			int x = 999999;
			int y = 999999;
			int x2 = 0;
			int y2 = 0;

			ArrayList labelList = new ArrayList();
			labelList.AddRange( GetSelectedLabels() );
			labelList.AddRange( GetSelectedShapeLabels() );

			foreach(ILabel l in labelList)
			{
				if( l.Position.X < x)	
				{
					x = l.Position.X;
				}
				if( l.Position.Y < y)	
				{
					y = l.Position.Y;
				}
				if( l.Position.X + l.Width  > x2)
				{
					x2 = l.Position.X + l.Width;
				}
				if( l.Position.Y + l.Height > y2)	
				{
					y2 = l.Position.Y + l.Height;
				}
			}

			foreach(IShape s in selectedShapes)
			{
				if(!IsShapeInLabels(s, selectedLabels) && !s.IsReadOnly)
				{
					Rectangle rect = s.GetBoundingRect();
					if( rect.X < x)
					{
						x = rect.X;
					}
					if( rect.Y < y)
					{
						y = rect.Y;
					}
					if( rect.X + rect.Width  > x2)
					{
						x2 = rect.X + rect.Width;
					}
					if( rect.Y + rect.Height > y2)
					{
						y2 = rect.Y + rect.Height;
					}
				}
			}
			return new Rectangle(x, y, x2-x, y2-y);
		}
		#endregion Catch, Select & Move Shapes

		#region Resize Shapes
		/// <summary>
		/// Only a single editable selected shape with a sizer is resized, and basePoint advances
		/// only then.
		/// </summary>
		public void ResizeSelection(Point pt, SizerType sizerType)
		{
			IShape s;
			ISizer sizer;
			// Only a single selected, editable shape can be resized, and basePoint moves only when a
			// sizer did the resize.
			if(selectedShapes.Count == 1)
			{
				s = (IShape)selectedShapes[0];
				if(!s.IsReadOnly)
				{
					sizer = shapeTools.GetSizer(s);
					if(sizer != null)
					{
						sizer.Resize(s, pt, basePoint, sizerType);
						workbench.Invalidate();
						basePoint = pt;
					}
				}
			}
		}
		#endregion Resize Shapes

		public void SaveBasePt(Point pt)
		{
			basePoint = pt;
		}

		#region Clear selections
		/// <summary>
		/// The event fires only when the list actually held something.
		/// </summary>
		private void ClearSelectedLabels()
		{
			if(selectedLabels.Count > 0)
			{
				selectedLabels.Clear();
				onSelectionChanged();
			}
		}

		private void ClearSelectedShapes()
		{
			if(selectedShapes.Count > 0)
			{
				selectedShapes.Clear();
				onSelectionChanged();
			}
		}

		/// <summary>
		/// Resets the caught items without invalidating, so their outlines stay until the next
		/// repaint.
		/// </summary>
		public void ClearAll()
		{
			ClearSelectedLabels();
			ClearSelectedShapes();

			catchedLabel = null;
			catchedShape = null;
		}
		#endregion Clear selections

		#region Get Selections
		/// <summary>
		/// Returns the internal list itself, so changes made through it raise no event.
		/// </summary>
		public System.Collections.ArrayList GetSelectedShapes()
		{
			return selectedShapes;
		}
		
		/// <summary>
		/// Only read-only text fields are returned.
		/// </summary>
		public System.Collections.ArrayList GetSelectedTextFields()
		{
			ArrayList textFields = new ArrayList();
			foreach(IShape s in selectedShapes)
			{
				if(ShapeToolBox.Instance().IsTextField(s) && s.IsReadOnly )
				{
					textFields.Add(s);
				}
			}
			return textFields;
		}

		public System.Collections.ArrayList GetSelectedLabels()
		{
			return selectedLabels;
		}

		public System.Collections.ArrayList GetSelectedLabelShapes()
		{	// Returns the shapes of labels
			ArrayList labelShapes = new ArrayList();
			foreach(IShape s in selectedShapes)
			{
				if(s.GetLabel() != null )
				{
					labelShapes.Add(s);
				}
			}
			return labelShapes;
		}

		/// <summary>
		/// Each label is listed once, and only for read-only shapes.
		/// </summary>
		public System.Collections.ArrayList GetSelectedShapeLabels()
		{	// Returns the readonly labels of label shapes
			ArrayList shapeLabels = new ArrayList();
			foreach(IShape s in GetSelectedLabelShapes())
			{
				if(!shapeLabels.Contains(s.GetLabel()) && s.IsReadOnly)
				{
					shapeLabels.Add(s.GetLabel());
				}
			}
			return shapeLabels;
		}
		#endregion Get Selections

		#region Other Getter
		public IShape GetCatchedShape()
		{
			return catchedShape;
		}

		public ILabel GetCatchedLabel()
		{
			return catchedLabel;
		}

		/// <summary>
		/// An object listed twice is counted twice.
		/// </summary>
		public int GetSelectedCount(System.Collections.ArrayList objects)
		{
			int i = 0;
			foreach(Object o in objects)
			{
				if(selectedShapes.Contains(o) || selectedLabels.Contains(o))
				{
					i++;
				}
			}
			return i;
		}
		#endregion Other Getter
	}
}
