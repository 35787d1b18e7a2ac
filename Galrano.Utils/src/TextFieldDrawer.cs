/*
 * Draws a text field shape by rotating the graphics to the field's angle inside a container,
 * filling the unrotated pixel rectangle with a background color when filling on screen, then
 * writing the text with the field's alignment, color and tab stops. When position drawing is
 * switched on, a read-only field also gets its one-based position in red at its top right corner.
 * The container is ended on both return paths, so the rotation stays confined to this shape.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.Utils
{
	public class TextFieldDrawer : ShapeDrawer, IDrawer
	{
		private TextField textField;
		private Brush bgBrush = null;
        private bool drawPos = false;
        private Font fontPos = new Font("Arial", 8.0f);
		private GraphicsContainer container = null;

		public TextFieldDrawer()
		{
		}

        public void SetDrawTextPos(bool drawPos)
        {
            this.drawPos = drawPos;
        }

        public bool GetDrawTextPos()
        {
            return drawPos;
        }

        /// <summary>
        /// Draw the shape
        /// </summary>
        public override void Draw(IShape shape, Graphics g, Color color, bool bFill)
		{
			// The cast throws for shapes that are not text fields; the result is kept in a field
			// because DrawPosition reads it.
			textField = (TextField) shape;

            Rectangle sizeRect = shape.GetBoundingRectNotRotated();
            Rectangle drawRect = drawTools.ConvertToPixelRect(sizeRect);

            // Rotation is about the rectangle's source point; the returned container must be ended
            // before returning.
            container = RotateShape(g, textField.Angle, DrawingTools.GetSrcPoint(drawRect));

            if (false == drawTools.bPrinting)
            {
                if (true == bFill)
                {
                    Color backColor = shape.GetBackColor();
                    // Both an empty and a white back color are replaced by LightSteelBlue.
                    if (Color.Empty != backColor && Color.White != backColor)
                    {
                        bgBrush = new SolidBrush(shape.GetBackColor());
                    }
                    else
                    {
                        bgBrush = new SolidBrush(Color.LightSteelBlue);
                    }
                    g.FillRectangle(bgBrush, drawRect);
                    bgBrush.Dispose();
                }
            }

            Font font = textField.GetFont();
            // Without a font nothing is written, and the container ends, so the rotation is undone.
            if (null == font)
            {
                g.EndContainer(container);
                return;
            }

            StringFormat stringFormat = new StringFormat();
            stringFormat.Alignment = textField.FontMgr.FontAlignHor;
            stringFormat.LineAlignment = textField.FontMgr.FontAlignVer;

            // set tabsize
            float[] tabs = { 50.0F };
            // Tab stops are placed every 50 units, starting at offset 0.
            stringFormat.SetTabStops(0, tabs);

            Brush fontBrush = new SolidBrush(textField.FontMgr.FontColor);
            g.DrawString(textField.Text, font, fontBrush, drawRect, stringFormat);

            DrawPosition(g, drawRect);

            g.EndContainer(container);

            // The font and brushes are disposed only after the container has ended.
            font.Dispose();
            fontBrush.Dispose();
            stringFormat.Dispose();
        }

        private void DrawPosition(Graphics g, Rectangle drawRect)
        {
            // draw position
            if (true == drawPos)
            {
                if (textField.IsReadOnly)
                {
                    // Position is shown one-based, so position 0 prints "1".
                    int pos = textField.Position + 1;
                    SizeF strSize = g.MeasureString(Convert.ToString(pos), fontPos);
                    Brush posBrush = new SolidBrush(Color.Red);
                    // The number is right-aligned: with X 10, width 100 and text width 12, it
                    // starts at x 98.
                    g.DrawString(Convert.ToString(pos), fontPos,
                                 posBrush,
                                 drawRect.X + drawRect.Width - strSize.Width, drawRect.Top);
                    posBrush.Dispose();
                }
            }
        }
	}
}
