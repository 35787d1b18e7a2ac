/*
 * Renders a custom shape made of child shapes into a bitmap, caches it per shape in ImageManager,
 * and draws that bitmap at the shape's pixel position. Children are sorted by kind and Mode. The
 * '+' children form the filled area and its outline, and the '-' children are cut out of that
 * fill. Deco lines, text fields and constant texts are drawn last without clipping. Every child
 * first takes the parent's line colour, style and width. Later draws reuse the cached bitmap until
 * ImageManager removes it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.Utils
{
	public class CustomDrawer : ShapeDrawer, IDrawer
	{
		/// <summary>
		/// Holds the shape most recently passed to CreateImage.
		/// </summary>
		private CustomShape customShape = null;
		/// <summary>
		/// Shared image cache, keyed by shape.
		/// </summary>
		private ImageManager imgMgr     = ImageManager.Instance();

		public CustomDrawer(){}

		public override void Draw(IShape shape, System.Drawing.Graphics g, Color color, bool bFill)
		{
			Rectangle boundRect = shape.GetBoundingRect();
			boundRect = drawTools.ConvertToPixelRect(boundRect);

			// Returns the cached bitmap, or builds one and caches it.
			Image img = InitImage(shape);
			// Drawn at the box's top-left, because the bitmap's origin was shifted to that corner
			// when it was built.
			g.DrawImage(img, new Point(boundRect.X, boundRect.Y) );
		}

		public Image InitImage(IShape shape)
		{
			Rectangle boundRect = shape.GetBoundingRect();
			boundRect = drawTools.ConvertToPixelRect(boundRect);
			return InitImage(shape, boundRect);
		}
		
		private Image InitImage(IShape shape, Rectangle boundRect)
		{
			Image img = imgMgr.GetImage(shape);
			if (null == img)
			{	
				// The +1 on each side leaves room for pixels on the right and bottom edges, which
				// lie at X+Width and Y+Height.
				img = new Bitmap(boundRect.Width + 1, boundRect.Height + 1);
				Graphics graImg = Graphics.FromImage(img);			
				// Shifts drawing by minus the box's corner. Example: with the box at (50,30), a
				// point at (52,31) lands at bitmap (2,1).
				SetTransformOffset(graImg, boundRect);			
				CreateImage(shape, graImg, true);
				graImg.Dispose();

				// SaveImage keeps an existing entry, so a shape is cached only once.
				imgMgr.SaveImage(shape, img);
			}
			return img;
		}
		
		/// <summary>
		/// Draws the children onto g in layers: fill, then '+' outlines, then '-' outlines, then
		/// the unclipped kinds. Sets customShape as a side effect.
		/// </summary>
		public void CreateImage(IShape shape, System.Drawing.Graphics g, bool bFill)
		{
			if (null == shape) return;
			customShape = (CustomShape)shape;
			
			Rectangle boundRect = customShape.GetBoundingRect();
			boundRect = drawTools.ConvertToPixelRect(boundRect);

			// The saved container is closed at the end, so the clips set here do not remain on g.
			GraphicsContainer graCon = DrawingTools.SaveGraphicsContainer(g);

			GraphicsPath pathMask   = new GraphicsPath();

			ArrayList orderedList      = new ArrayList();
			ArrayList excludeList      = new ArrayList();
			ArrayList textFieldList    = new ArrayList();

			IShapeToolBox shapeTools = ShapeToolBox.Instance();

			//filter shapes to different list
			//so as to maintain shape's drawing order
			//note: constText always drawn at last (topmost)
			ArrayList constTextList     = new ArrayList();
			ArrayList lineDecoList      = new ArrayList();
			
			// A child that matches none of the kinds and whose Mode is neither "+" nor "-" is not
			// drawn at all.
			foreach(IShape child in customShape.Shapes)
			{
				child.LineColor = customShape.LineColor;
				child.LineStyle = customShape.LineStyle;
				child.LineWidth = customShape.LineWidth;
				if (shapeTools.IsConstText(child))
				{
					constTextList.Add(child);
				}
				else
				if (shapeTools.IsDecoLine(child))
				{
					lineDecoList.Add(child);
				}
				else
				if (shapeTools.IsTextField(child))
				{
					textFieldList.Add(child);
				}
				else
				if ("+" == child.Mode)
				{
					orderedList.Add(child);
				}
				else
				if ("-" == child.Mode)
				{
					excludeList.Add(child);
				}			
			}//foreach

			Region fillRegion;
			if (bFill)
			{
				// Starts from an empty region and unions in each '+' path, mapped by that shape's
				// own transform.
				fillRegion = new Region(new Rectangle(0, 0, 0, 0));
				foreach(IShape orderedShape in orderedList)
				{
					pathMask = shapeTools.GetGraphicsPath(orderedShape);
					pathMask.Transform(drawTools.GetTransformMatrix(orderedShape));
					fillRegion.Union(pathMask);
					pathMask.Dispose();
				}

				// Exclude clips remove the '-' areas before the region is filled.
				foreach(IShape excludedShape in excludeList)
				{
					pathMask = shapeTools.GetGraphicsPath(excludedShape);
					pathMask.Transform(drawTools.GetTransformMatrix(excludedShape));
					g.SetClip(pathMask, CombineMode.Exclude);
					pathMask.Dispose();
				}

				Brush fillBrush = new SolidBrush(customShape.GetBackColor());
				g.FillRegion(fillBrush, fillRegion);
				fillBrush.Dispose();
				fillRegion.Dispose();

				// Clears the clip so the outline passes start unclipped.
				g.ResetClip();
			}
			
			// Draws each '+' outline with every other '+' area and every '-' area clipped away.
			// Only the parts of the edge that no other shape covers stay visible.
			foreach(IShape currentShape in orderedList)
			{
				// Exclude clips accumulate on g, so the previous shape's clip must be cleared
				// first.
				g.ResetClip();
				//exclude other ordered shapes
				foreach(IShape otherShape in orderedList)
				{
					if (otherShape != currentShape)
					{
						pathMask = shapeTools.GetGraphicsPath(otherShape);
						pathMask.Transform(drawTools.GetTransformMatrix(otherShape));
						g.SetClip(pathMask, CombineMode.Exclude);
					}
				}

				//exclude excluded shapes
				foreach(IShape excludedShape in excludeList)
				{
					pathMask = shapeTools.GetGraphicsPath(excludedShape);
					pathMask.Transform(drawTools.GetTransformMatrix(excludedShape));
					g.SetClip(pathMask, CombineMode.Exclude);
				}

				shapeTools.GetDrawer(currentShape).Draw(currentShape, g, customShape.LineColor, false);
			}

			// Each '-' outline is drawn once per '+' shape. Each pass clips to the inside of that
			// '+' shape and to the outside of the other '-' shapes, so cut-out edges show only
			// where they cut into a filled area.
			foreach(IShape excludeShape in excludeList)
			{
				//first, clip to the ordered shape
				foreach(IShape orderedShape in orderedList)
				{
					// Reset for each '+' shape, because Intersect would otherwise narrow the clip
					// across several shapes.
					g.ResetClip();
					pathMask = shapeTools.GetGraphicsPath(orderedShape);
					pathMask.Transform(drawTools.GetTransformMatrix(orderedShape));
					g.SetClip(pathMask, CombineMode.Intersect);

					//then, exclude other excluded shapes
					foreach(IShape otherShape in excludeList)
					{
						if (otherShape != excludeShape)
						{
							pathMask = shapeTools.GetGraphicsPath(otherShape);
							pathMask.Transform(drawTools.GetTransformMatrix(otherShape));
							g.SetClip(pathMask, CombineMode.Exclude);
						}
					}

					shapeTools.GetDrawer(excludeShape).Draw(excludeShape, g, customShape.LineColor, false);
				}//foreach ordered

			}//foreach excluded
			
			// Layers after this point are unclipped: deco lines, then text fields, then constant
			// texts, each in its own line colour.
			g.ResetClip();
			foreach(IShape decoShape in lineDecoList)
			{
				shapeTools.GetDrawer(decoShape).Draw(decoShape, g, decoShape.LineColor, false);
			}

			foreach(IShape textShape in textFieldList)
			{
				shapeTools.GetDrawer(textShape).Draw(textShape, g, textShape.LineColor, false);
			}

			foreach(IShape constShape in constTextList)
			{
				shapeTools.GetDrawer(constShape).Draw(constShape, g, constShape.LineColor, false);
			}

			g.EndContainer(graCon);
		}//CreateImage

		/// <summary>
		/// Appends a translation by minus the box's corner. The Graphics.Transform getter returns a
		/// copy, so the changed matrix must be assigned back.
		/// </summary>
		private void SetTransformOffset(Graphics g, Rectangle boundRect)
		{
			Matrix trans = g.Transform;
			trans.Translate(-boundRect.X, -boundRect.Y);
			g.Transform = trans;
		}

		/// <summary>
		/// Sets g's transform back to the identity.
		/// </summary>
		private void ResetTransformOffset(Graphics g)
		{
			Matrix trans = g.Transform;
			trans.Reset();
			g.Transform = trans;
		}

	}
}
