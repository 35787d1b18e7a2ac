/*
 * Places labels on the pages of a document and arranges shapes inside them. AppendLabel puts one
 * label to the right of another or starts a new row, and when the row does not fit it moves on to
 * the next page or a new page. AutoLayout feeds a whole list through AppendLabel and rebuilds the
 * page's line manager before each step from the labels already placed on that page. The Arrange
 * and AppendLabels methods respace or chain labels by their visible bounds. SetVisibleDimension
 * works out those bounds from shapes on active layers, so SetLayerManager must be called first.
 * The shape helpers move shapes into or out of labels and text fields and align them to a target's
 * bounding rectangle.
 */
using System;
using System.Collections;
using System.Drawing;

using Galrano.Interfaces;
using Galrano.Utils;

namespace Galrano.Document
{
	public class Positioner
	{

		// init lines for Auto-Layout
		public void InitLines(IDocument doc, IPageBorder pageBorder)
		{
			if (null != doc)
			{
				IPage page = doc.GetCurrentPage();
				if (null != page)
				{
					// Rebuilds the document's current page from all its labels. AppendLabel calls
					// this right after switching pages, so the new page's lines are known before a
					// label is appended after its last label.
					page.LineMgr.InitLines(page.GetLabels(), pageBorder, this.spacing);
				}
			}
		}

		public void SetLayerManager(ILayerManager layerMgr)
		{
			// Until this is set, SetVisibleDimension does nothing and RecalculateVisibleDimension
			// returns an empty rectangle, so the layout methods measure labels by their unchanged
			// bounds.
			this.layerMgr = layerMgr;
		}

		public void SetPageSize(Size pageSize)
		{
			// Every label.Move call in this class receives this size, and AppendLabel compares
			// label sizes against it to choose the page orientation.
			this.pageSize = pageSize;
		}

		public int GetSpacing()
		{
			return this.spacing;
		}

		// appends the given label beginning from the point
		// returns the targetPage - it's because of multiple pages - 
		// what means that insert try may be failed
		public IPage AppendLabel(ILabel label, ILabel appendToLabel, IPage targetPage, IPageBorder pageBorder, bool bAutoLayout)
		{
			if (null == label || null == targetPage) { return null;}

			IDocument doc = DocumentManager.Instance().GetDocument();
			// When there is no label to append to, this offset moves the label's top-left corner
			// to the border's top-left corner; Move takes deltas, not coordinates. pageBorder is
			// used here without a null check.
			Point offset = new Point(pageBorder.Left - label.Position.X, pageBorder.Top - label.Position.Y);
			// label can be appended:
			// - realy onto another label
			// - next to another label
			// - under another label
			if (null != appendToLabel)
			{
				targetPage.LineMgr.SetCurLine(appendToLabel); // current line = row in which label is to append

				// prepare offsets
				offset = new Point(appendToLabel.Position.X - label.Position.X, appendToLabel.Position.Y - label.Position.Y);
				offset.X += appendToLabel.Width + this.spacing;

				if (!this.CanAddHorizontal(label, appendToLabel, targetPage, pageBorder))
				{
					// The row is full, so a new line starts and the label goes to the left border
					// at the top of that line, as reported by the line manager.
					targetPage.LineMgr.AddLine();

					offset.X = pageBorder.Left - label.Position.X;
					offset.Y = targetPage.LineMgr.GetCurTop(pageBorder) - label.Position.Y;

					if (!this.CanAddVertical(label, offset, targetPage, pageBorder))
					{
						// A new row does not fit either, so the label must go to another page: a
						// freshly added one, or the next existing page.
						if (doc.IsLastPage(targetPage))
						{
							//The target page is the last page of the document. Add a new page to the end
							//of the document.
							doc.AddPage();
						}
						else
						{
							doc.NextPage();
						}

						// The page that is current after the switch becomes the target. The
						// recursive call repeats the same checks and can move on again, and its
						// page is returned so the caller learns where the label really went.
						targetPage = doc.GetCurrentPage();
						IPage resultPage = null;

						if (true == bAutoLayout)
						{
							resultPage = this.AppendLabel(label, null, targetPage, pageBorder, bAutoLayout);
						}
						else
						{
							// Without auto layout, the new page's lines are rebuilt and the label
							// is chained after that page's last label; with auto layout it starts
							// at the border corner.
							this.InitLines(doc, pageBorder);
							resultPage = this.AppendLabel(label, targetPage.GetLastLabel(), targetPage, pageBorder, bAutoLayout);
						}
						return resultPage;
					}
				}
			}
			// The label is moved between pages only when it is not already on the target page.
			IPage sourcePage = doc.FindPage(label);
			if (sourcePage != targetPage)
			{
				doc.MoveLabel(label, sourcePage, targetPage);
			}

			label.Move(offset.X, offset.Y, this.pageSize);
			IPageFormat pageFormat = targetPage.GetPageFormat();
			// A label wider than the page size forces landscape. Otherwise, a label taller than it
			// forces portrait, and a label that fits both ways leaves the format unchanged.
			if (label.Width > this.pageSize.Width)
			{
				pageFormat.SetLandscape(true);
			}
			else if (label.Height > this.pageSize.Height)
			{
				pageFormat.SetLandscape(false);
			}
			// The position is read once, after the move. If the label overruns the page format's
			// width or height, it is pushed back to coordinate 0 on that axis, not to the border.
			Point labelPos = label.Position;
			if ((labelPos.X + label.Width) > pageFormat.PageWidth)
			{
				label.Move(-labelPos.X, 0, this.pageSize);
			}

			if ((labelPos.Y + label.Height) > pageFormat.PageHeight)
			{
				label.Move(0, -labelPos.Y, this.pageSize);
			}
			
			// Registering the label with the line manager lets later calls find its row and the
			// top of the next line.
			targetPage.LineMgr.AddLabel(label, pageBorder, this.spacing);
			
			return targetPage;
		}

		bool CanAddHorizontal(ILabel label, ILabel appendToLabel, IPage page, IPageBorder pageBorder)
		{
			// The label fits when its right edge would be at most the page width minus the right
			// border. Example: page width 800, right border 20, appendToLabel at 500 with width
			// 200, spacing 10 and label width 80 give 790, which is over 780, so a new row is
			// needed.
			if (appendToLabel.Position.X + appendToLabel.Width + this.spacing + label.Width > page.GetPageFormat().PageWidth - pageBorder.Right) { return false;}
		    return true;
		}

		bool CanAddVertical(ILabel label, Point offset, IPage page, IPageBorder pageBorder)
		{
			// offset is relative to the label's current Y, so the target top is
			// label.Position.Y + offset.Y.
			if (label.Position.Y + offset.Y + label.Height > page.GetPageFormat().PageHeight - pageBorder.Bottom) { return false; }
			return true;
		}


		// appends all labels from the given labels list to the target page
		public void AutoLayout(ArrayList labels, IPage targetPage, IPageBorder pageBorder)
		{
			// Holds the labels placed so far on the current target page. The line manager is
			// rebuilt from them before each append, so row tops reflect every earlier placement.
			ArrayList rowLabels = new ArrayList();
			// The first label has no predecessor and lands at the border corner. Each later label
			// is chained after the previous one, on whatever page that label ended up.
			ILabel lastUsedLabel = null;
			IPage page = null;

			for(int i = 0; i < labels.Count; i++)
			{
				ILabel label = (ILabel)labels[i];

				// init lines
				targetPage.LineMgr.InitLines(rowLabels, pageBorder, this.spacing);

				// set visible dimension
				this.SetVisibleDimension(label);

				// add label
				page = this.AppendLabel(label, lastUsedLabel, targetPage, pageBorder, true);
				// A page change empties the list, so the next rebuild covers only the labels on
				// the new page.
				if (targetPage != page)
				{
					rowLabels.Clear();
					targetPage = page;
				}
				rowLabels.Add(label);
				lastUsedLabel = label;
			}
		}

		// re-arrange labels with same spacing (except the first one)
		public bool ArrangeLabelHorizontal(ArrayList labels)
		{
			// Fewer than three labels returns false without moving anything.
			if (null == labels || labels.Count <= 2) { return false;}

			int spacing = 0;
			int totMin = 999999;
			int totMax = 0;
			int sumWidth = 0;

			foreach (ILabel label in labels)
			{
				this.SetVisibleDimension(label);

				Rectangle rcBounds = label.GetBoundingRect();

				if (rcBounds.Left < totMin) { totMin = rcBounds.Left;}
				if (rcBounds.Right > totMax) { totMax = rcBounds.Right;}
				sumWidth += rcBounds.Width;
			}

			// Shares the free space across the whole span evenly among the gaps, truncated to an
			// integer. Example: labels at x 0, 70 and 200, each 50 wide, give a span of 0..250 and
			// total width 150, so spacing is 50; the second label moves to 100 and the third stays
			// at 200.
			spacing = (int)(((float)(totMax - totMin - sumWidth)) / ((float)(labels.Count - 1)));
			// Zero or negative means the labels already fill or overlap the span, so nothing is
			// moved.
			if (spacing <= 0) { return false;}

			// Labels are chained in list order, not sorted by position, and keep their Y. Each
			// previous rectangle is read after that label was moved.
			for (int i=1; i<labels.Count; i++)
			{
				ILabel pre = (ILabel)labels[i-1];
				ILabel cur = (ILabel)labels[i];

				Rectangle pre_rc = pre.GetBoundingRect();
				Rectangle cur_rc = cur.GetBoundingRect();

				int offsetX = pre_rc.Right + spacing;
				int diffX = offsetX - cur_rc.X;
				cur.Move(diffX, 0, this.pageSize);
			}
			return true;
		}
		
		// re-arrange labels with same spacing (except the first one)
		public bool ArrangeLabelVertical(ArrayList labels)
		{
			if (null == labels || labels.Count <= 2) { return false;}

			int spacing = 0;
			int totMin = 999999;
			int totMax = 0;
			int sumHeight = 0;

			foreach (ILabel label in labels)
			{
				this.SetVisibleDimension(label);

				Rectangle rcBounds = label.GetBoundingRect();

				if (rcBounds.Top < totMin) { totMin = rcBounds.Top;}
				if (rcBounds.Bottom > totMax) { totMax = rcBounds.Bottom;}
				sumHeight += rcBounds.Height;
			}

			// Works like the horizontal case on the Y axis: the free height between the highest
			// top and the lowest bottom is divided by the number of gaps.
			spacing = (int)(((float)(totMax - totMin - sumHeight)) / ((float)(labels.Count - 1)));
			if (spacing <= 0) { return false;}

			for (int i=1; i<labels.Count; i++)
			{
				ILabel pre = (ILabel)labels[i-1];
				ILabel cur = (ILabel)labels[i];

				Rectangle pre_rc = pre.GetBoundingRect();
				Rectangle cur_rc = cur.GetBoundingRect();

				int offsetY = pre_rc.Bottom + spacing;
				int diffY = offsetY - cur_rc.Top;
				cur.Move(0, diffY, this.pageSize);
			}
			return true;
		}

		// appends all labels from the given labels list horizontal (left to right)
		public void AppendLabelsHorizontal(ArrayList labels)
		{
			if (null != labels)
			{
				// Each next label is moved so its left edge touches the current label's right edge
				// and the tops match, with no gap. Empty or single-item lists do nothing. Each
				// next rectangle is read before that label gets its own SetVisibleDimension, and
				// the last label never gets one.
				for(int i = 0; i < labels.Count - 1; i++)
				{
					this.SetVisibleDimension((ILabel)labels[i]);

					Rectangle curRc = ((ILabel)labels[i]).GetBoundingRect();
					Rectangle nextRc = ((ILabel)labels[i+1]).GetBoundingRect();

					int offsetX = curRc.Right - nextRc.X;
					int offsetY = curRc.Y - nextRc.Y;
					ILabel label = (ILabel)labels[i+1];
					label.Move(offsetX, offsetY, this.pageSize);
				}
			}
		}

		// re-append all labels from the given labels list to left (vertical - from top to down)
		public void AppendLabelsVertical(ArrayList labels)
		{
			if (null != labels)
			{
				// Stacks each next label directly under the current one, in list order, with left
				// edges aligned and no gap.
				for(int i = 0; i < labels.Count - 1; i++)
				{
					this.SetVisibleDimension((ILabel)labels[i]);

					Rectangle curRc = ((ILabel)labels[i]).GetBoundingRect();
					Rectangle nextRc = ((ILabel)labels[i+1]).GetBoundingRect();

					int offsetX = curRc.Left - nextRc.Left;
					int offsetY = curRc.Bottom - nextRc.Top;
					ILabel label = (ILabel)labels[i+1];
					label.Move(offsetX, offsetY, this.pageSize);
				}
			}
		}

		// move shapes to the given point and adds them into the label
		public bool MoveShapesIntoLabel(ArrayList shapes, ILabel label, Point curPoint)
		{
			bool bStatus = false;
			if (null != shapes)
			{
				if (shapes.Count > 0)
				{
					IShapeToolBox tools = ShapeToolBox.Instance();
					IDocument doc = DocumentManager.Instance().GetDocument();
					ILayerManager layerMgr = doc.GetLayerManager();

					// All shapes must share one label, which may be null; a mixed selection is
					// rejected before anything changes.
					ILabel formerLabel = ((IShape)shapes[0]).GetLabel();
					bool bSameLabels = true;
					foreach (IShape shape in shapes)
					{
						if (shape.GetLabel() != formerLabel) { bSameLabels = false; break;}
					}
					if (!bSameLabels) { return false; }
				
					if (null != label)
					{
						foreach (IShape shape in shapes)
						{
							if (!shape.GetBoundingRect().Contains(curPoint)) { continue; } // skip this shape, because the new point if outer the shape
							ILabel oldLabel = shape.GetLabel();
							// A read-only shape stays where it is.
							if (!shape.IsReadOnly)
							{
								// The shape leaves the current page and its old label before the
								// text field under curPoint is looked up.
								doc.GetCurrentPage().RemoveShape(shape);
								// remove shape from the label, because the shape will be appended to the new label
								if (null != oldLabel)
								{
									oldLabel.RemoveShape(shape);
								}

								IShape textField = tools.FindTextField(doc.GetCurrentPage(), curPoint);
								if (null != textField)
								{
									// Inside a text field, the shape is shrunk to fit and centred,
									// placed on the text field's layer, given the target label and
									// added to the field as a symbol.
									this.AdjustShapeInTextField(shape, textField);
									layerMgr.AddObject(layerMgr.GetLayer(textField), shape);
									shape.IsInTextField = true;

									shape.SetLabel(label);
									textField.AddSymbol(shape);

									bStatus = true;
								}
								else
								{
									// move shape to right layer
									if (tools.IsTextField(shape))
									{
										layerMgr.AddObject(layerMgr.GetLayerFromId("layer_8"), shape);
										bStatus = true;
									}
									else if (tools.IsSymbol(shape))
									{
										layerMgr.AddObject(layerMgr.GetLayerFromId("layer_9"), shape);
										bStatus = true;
									}

									label.AddShape(shape);
									shape.IsInTextField = false;
									bStatus = true;
								}
							}
						}
					}
					else
					{
						// With no target label, curPoint is ignored. Every writable shape that has
						// a label is detached from it, moved to a layer by its type and returned
						// to the current page.
						foreach (IShape shape in shapes)
						{
							if (!shape.IsReadOnly && null != shape.GetLabel())
							{
								// remove shape from the label
								if (null != shape.GetLabel())
								{
									shape.GetLabel().RemoveShape(shape);
									shape.SetLabel(null);
									shape.IsInTextField = false;
									bStatus = true;
								}

								// move shape to right layer
								if (tools.IsTextField(shape))
								{
									layerMgr.AddObject(layerMgr.GetLayerFromId("layer_8"), shape);
								}
								else if (tools.IsSymbol(shape))
								{
									layerMgr.AddObject(layerMgr.GetLayerFromId("layer_9"), shape);
								}
								doc.GetCurrentPage().AddShape(shape);
							}
						}
					}
				}
			}
			return bStatus; // signalizes changes
		}

		// size the target shape with dimensions of the given shape
		public void AutoSizeShapeInLabel(IShape shape, IShape targetShape)
		{
			if (null != shape && null != targetShape)
			{
				IShapeToolBox tools = ShapeToolBox.Instance();

				// Without a sizer the shape is left untouched.
				ISizer sizer = tools.GetSizer(shape);
				if (null == sizer) {return;}

				// auto-width
				int oldWidth = shape.GetBoundingRect().Width;
				int newWidth = targetShape.GetBoundingRect().Width;
				// Width and height are resized separately by their differences, so a larger shape
				// shrinks and a smaller one grows to the target's size.
				sizer.Resize(shape, newWidth - oldWidth, 0);

				// auto-height
				int oldHeight = shape.GetBoundingRect().Height;
				int newHeight = targetShape.GetBoundingRect().Height;
				sizer.Resize(shape, 0, newHeight - oldHeight);

				// auto-middle position
				int diffY = targetShape.GetBoundingRect().Y - shape.GetBoundingRect().Y + targetShape.GetBoundingRect().Height / 2 - shape.GetBoundingRect().Height / 2;
				// Centres the shape vertically, using the sizes after resizing. Example: target Y
				// 100 with height 40 and shape Y 90 with height 40 give diffY 10. X is not
				// changed, and without a mover the shape is only resized.
				IMover mover = tools.GetMover(shape);
				if (null != mover) { mover.Move(shape, 0, diffY);}
			}
		}

		// adjust shape if don't fit into target shape (which is i.e. subject or text field)
		public void AdjustShapeInTextField(IShape shape, IShape targetShape)
		{
			if (null != shape && null != targetShape)
			{
				IShapeToolBox tools = ShapeToolBox.Instance();

				ISizer sizer = tools.GetSizer(shape);
				if (null == sizer) {return;}

				bool bResized = false;
				// width
				int oldWidth = shape.GetBoundingRect().Width;
				int newWidth = targetShape.GetBoundingRect().Width;
				// Only a dimension larger than the target's is shrunk; smaller ones are kept.
				// Example: width 120 in a field 80 wide is resized by -40.
				if (oldWidth > newWidth) 
				{ 
					sizer.Resize(shape, newWidth - oldWidth, 0);
					bResized = true;
				}

				// height
				int oldHeight = shape.GetBoundingRect().Height;
				int newHeight = targetShape.GetBoundingRect().Height;
				if (oldHeight > newHeight)
				{
					sizer.Resize(shape, 0, newHeight - oldHeight);
					bResized = true;
				}

				// Recentring on both axes happens only after a resize.
				if (bResized)
				{
					this.AlignShapeCenter(shape, targetShape, tools);
					this.AlignShapeMiddle(shape, targetShape, tools);
				}
			}
		}

		public void AlignShapeLeft(IShape theShape, IShape labelShape, IShapeToolBox shapeTools)
		{
			if (null != theShape && null != labelShape)
			{
				// Each align method does nothing when either shape is null or the shape has no
				// mover.
				IMover mover = shapeTools.GetMover(theShape);
				if (null != mover)
				{
					Rectangle theShapeRc = theShape.GetBoundingRect();
					Rectangle labelShapeRc = labelShape.GetBoundingRect();

					int diffX = labelShapeRc.X - theShapeRc.X;
					mover.Move(theShape, diffX, 0);
				}
			}
		}

		public void AlignShapeCenter(IShape theShape, IShape labelShape, IShapeToolBox shapeTools)
		{
			if (null != theShape && null != labelShape)
			{
				IMover mover = shapeTools.GetMover(theShape);
				if (null != mover)
				{
					Rectangle theShapeRc = theShape.GetBoundingRect();
					Rectangle labelShapeRc = labelShape.GetBoundingRect();

					// Aligns the two centres, with integer halves truncated. Example: label X 10
					// with width 100 and shape X 50 with width 20 give -40 + 50 - 10 = 0, so both
					// centres are at 60.
					int diffX = (labelShapeRc.X - theShapeRc.X) + (labelShapeRc.Width / 2) - (theShapeRc.Width / 2);
					mover.Move(theShape, diffX, 0);
				}
			}
		}

		public void AlignShapeRight(IShape theShape, IShape labelShape, IShapeToolBox shapeTools)
		{
			if (null != theShape && null != labelShape)
			{
				IMover mover = shapeTools.GetMover(theShape);
				if (null != mover)
				{
					Rectangle theShapeRc = theShape.GetBoundingRect();
					Rectangle labelShapeRc = labelShape.GetBoundingRect();

					int diffX = (labelShapeRc.X + labelShapeRc.Width) - (theShapeRc.X + theShapeRc.Width);
					mover.Move(theShape, diffX, 0);
				}
			}
		}

		public void AlignShapeTop(IShape theShape, IShape labelShape, IShapeToolBox shapeTools)
		{
			if (null != theShape && null != labelShape)
			{
				IMover mover = shapeTools.GetMover(theShape);
				if (null != mover)
				{
					Rectangle theShapeRc = theShape.GetBoundingRect();
					Rectangle labelShapeRc = labelShape.GetBoundingRect();

					int diffY = labelShapeRc.Y - theShapeRc.Y;
					mover.Move(theShape, 0, diffY);
				}
			}
		}

		public void AlignShapeMiddle(IShape theShape, IShape labelShape, IShapeToolBox shapeTools)
		{
			if (null != theShape && null != labelShape)
			{
				IMover mover = shapeTools.GetMover(theShape);
				if (null != mover)
				{
					Rectangle theShapeRc = theShape.GetBoundingRect();
					Rectangle labelShapeRc = labelShape.GetBoundingRect();

					int diffY = (labelShapeRc.Y - theShapeRc.Y) + (labelShapeRc.Height / 2) - (theShapeRc.Height / 2);
					mover.Move(theShape, 0, diffY);
				}
			}
		}

		public void AlignShapeBottom(IShape theShape, IShape labelShape, IShapeToolBox shapeTools)
		{
			if (null != theShape && null != labelShape)
			{
				IMover mover = shapeTools.GetMover(theShape);
				if (null != mover)
				{
					Rectangle theShapeRc = theShape.GetBoundingRect();
					Rectangle labelShapeRc = labelShape.GetBoundingRect();

					int diffY = (labelShapeRc.Y + labelShapeRc.Height) - (theShapeRc.Height + theShapeRc.Y);
					mover.Move(theShape, 0, diffY);
				}
			}
		}

		public void SetVisibleDimension(ILabel label)
		{
			if (null != this.layerMgr)
			{
				Rectangle oldBounds = label.GetBoundingRect();
				// This call also overwrites the label's Width and Height with the visible size.
				Rectangle newBounds = this.RecalculateVisibleDimension(label);

				// Example: bounds at (10,10) and visible union at (30,25) give dx 20 and dy 15.
				// The label is moved by (-20,-15), and then its Position, read after that move, is
				// advanced by (20,15).
				int dx = newBounds.X - oldBounds.X;
				int dy = newBounds.Y - oldBounds.Y;
				label.Move(-dx, -dy, this.pageSize);
				label.Position = new Point(label.Position.X + dx, label.Position.Y + dy);
			}
		}

		public Rectangle RecalculateVisibleDimension(ILabel label)
		{
			Rectangle bounds = new Rectangle(0, 0, 0, 0);

			if (null != this.layerMgr)
			{
				// Only shapes on active layers count. Rectangle.IsEmpty is true only while all
				// four values are zero, so the first rectangle counted replaces the empty start
				// instead of being united with the origin.
				foreach (IShape shape in label.GetShapes(true, false))
				{
					ILayer layer = this.layerMgr.GetLayer(shape);
					if (null != layer)
					{
						if (layer.IsActive)
						{
							Rectangle shapeRc = shape.GetBoundingRect();
							if (bounds.IsEmpty)
							{
								bounds = shapeRc;
							}
							else
							{
								bounds = Rectangle.Union(bounds, shapeRc);
							}
						}
					}
					else
					{
						// A shape with no layer is logged at debug level and left out of the
						// bounds.
						Logger.Instance().Log(Logger.Severity.Debug, String.Format("::RecalculateVisibleDimension() Layer undefined: {0} ID: {1}", shape.ToString(), shape.GetHashCode().ToString()));
					}
				}

				// If no shape is on an active layer, the label becomes 0 by 0 and the empty
				// rectangle is returned.
				label.Width = bounds.Width;
				label.Height = bounds.Height;
			}
			return bounds;
		}

		// Members
		private ILayerManager layerMgr;
		/// <summary>
		/// The gap added between labels in a row and passed to the line manager; read through
		/// GetSpacing.
		/// </summary>
		private int spacing;
		private Size pageSize;
	}
}
