using Galrano.Interfaces;
using System.Drawing;

namespace Galrano.Utils
{
	/// <summary>
	///  base class for shape drawer
	/// </summary>
    public class ShapeDrawer
    {
        /// <summary>
        /// The hit frame is widened by this much on every side before conversion to pixels.
        /// </summary>
        protected const int CATCH_RECT_WIDENING = 8;
        private const int frameSpacing = 8;
        protected Galrano.GraphicTools.DrawingTools drawTools = Galrano.GraphicTools.DrawingTools.Instance();

        protected double penWidthMM = 0;
        private System.Drawing.Rectangle boundRect;
        private Rectangle drawRect;

        protected IAppTextRes appTextRes;

        /// <summary>
        /// the draw-function, separated in two classes. one for catched-draw, the other for selected
        /// </summary>
        /// <param name="shape">the shape</param>
        /// <param name="g">the graphics-object</param>
        /// <param name="color">a semi-transparent color to fill the rect</param>
        public virtual void Draw(IShape shape, Graphics g, Color color, bool bFill)
        {
        }

        public void SetAppTextRes(IAppTextRes appTextRes)
        {
            this.appTextRes = appTextRes;
        }

        public void DrawCatched(IShape shape, Graphics g, Color color)
        {
            if (shape == null)
            {
                return;
            }
            boundRect = shape.GetBoundingRect();

            // do not draw if the bounding rect has 0 size
            if (boundRect.Width == 0 && boundRect.Height == 0)
            {
                return;
            }

            // Bound rect of 0x0 is skipped; with an 8 widening a 10x4 rect becomes 26x20 before
            // converting to pixels.
            boundRect.Inflate(CATCH_RECT_WIDENING, CATCH_RECT_WIDENING);
            boundRect = drawTools.ConvertToPixelRect(boundRect);

            drawTools.DrawFrame(g, boundRect, color, 3, System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal);
        }

        public void DrawSelected(IShape shape, Graphics g, Color color, Color frameColor, bool bMaster)
        {
            if (shape == null)
            {
                return;
            }
            boundRect = shape.GetBoundingRect();

            // do not draw if the bounding rect has 0 size
            if (boundRect.Width == 0 && boundRect.Height == 0)
            {
                return;
            }

            boundRect.Inflate(CATCH_RECT_WIDENING, CATCH_RECT_WIDENING);
            drawRect = drawTools.ConvertToPixelRect(boundRect);

            System.Drawing.Drawing2D.HatchStyle hatchStyle = bMaster ? System.Drawing.Drawing2D.HatchStyle.Trellis
                : System.Drawing.Drawing2D.HatchStyle.DarkDownwardDiagonal;

            // resizer handles
            Rectangle[] resizerHandles = null;

            // focussed shapes only. Not readOnly.
            if (shape.IsReadOnly == false)
            {
                // With no handles returned the selection frame is not drawn at all.
                resizerHandles = ShapeToolBox.GetResizerHandles(shape, drawRect, drawTools.FrameSize);
                if (resizerHandles == null)
                {
                    return;
                }

                // set out of resizer handles clip area
                foreach (Rectangle r in resizerHandles)
                {
                    // Each handle is cut out of the clip so that the hatched frame does not paint
                    // over it.
                    g.SetClip(r, System.Drawing.Drawing2D.CombineMode.Exclude);
                }
            }

            // do the drawing
            drawTools.DrawFrame(g, drawRect, frameColor, drawTools.FrameSize, hatchStyle);

            // back to normality
            g.ResetClip();

            // focussed shapes only. Not readOnly.
            if (shape.IsReadOnly == false)
            {
                // draw the resizer handles
                foreach (Rectangle r in resizerHandles)
                {
                    g.DrawRectangle(Pens.Black, r);
                }
            }
        }


        protected System.Drawing.Drawing2D.GraphicsContainer RotateShape(Graphics g, float angle, Point rotationOffset)
        {
            // The caller must restore this container to undo the rotation.
            System.Drawing.Drawing2D.GraphicsContainer container = Galrano.GraphicTools.DrawingTools.SaveGraphicsContainer(g);

            // The steps are appended: move the offset to the origin, rotate by minus angle, move
            // back, so the turn is around the offset point.
            g.TranslateTransform(-rotationOffset.X, -rotationOffset.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
            g.RotateTransform(-angle, System.Drawing.Drawing2D.MatrixOrder.Append);
            g.TranslateTransform(rotationOffset.X, rotationOffset.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
            
            return container;
        }

        protected Pen GetPen(IShape shape, Color color)
        {
            int penWidthPix = drawTools.GetPixelX(shape.LineWidth);

            // Callers own the returned pen and should dispose it.
            Pen borderPen = new Pen(color, penWidthPix);
            borderPen.DashStyle = shape.LineStyle;

            return borderPen;
        }
    }
}
