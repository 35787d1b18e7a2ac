/*
 * Keeps one process-wide cache of rendered images keyed by shape, which CustomDrawer uses so it
 * does not re-render custom shapes. Entries are added only once and are removed for one shape or
 * for all shapes of a label. After an entry is removed, the next draw rebuilds the image.
 */
using Galrano.GraphicTools;
using Galrano.Interfaces;
using BitFactory.Logging;
using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Galrano.Utils 
{
	public sealed class ImageManager
	{
		private static ImageManager theInstance = null;
		
		private ShapeToolBox       shapeTools   = ShapeToolBox.Instance();
		private DrawingTools			drawTools    = DrawingTools.Instance();

		private Hashtable          htImages     = new Hashtable();
		
		private ImageManager()
		{
			Logger.Instance().Log(Logger.Severity.Info, "ImageManager::ImageManager()");
		}

		/// <summary>
		/// Creates the single instance on the first call and returns that same instance afterwards.
		/// </summary>
		public static ImageManager Instance()
		{
			if (theInstance == null)
			{
				theInstance = new ImageManager();
			}
			return theInstance;
		}

		/// <summary>
		/// Returns null when the shape has no cached image.
		/// </summary>
		public Image GetImage(IShape customShape)
		{
			if (htImages.Contains(customShape))
			{
				return (Image)htImages[customShape];
			}
			return null;
		}

		public void RemoveImage(IShape customShape)
		{
			if (null != customShape && 
					htImages.Contains(customShape))
			{
				htImages.Remove(customShape);
			}
		}

		/// <summary>
		/// Removes the entry of each shape returned by GetShapes(true, false); a null label does
		/// nothing.
		/// </summary>
		public void RemoveImages(ILabel label)
		{
			if (null != label)
			{
				foreach(IShape shape in label.GetShapes(true, false))
				{
					RemoveImage(shape);
				}
			}
		}

		/// <summary>
		/// An existing entry is kept, so replacing an image needs RemoveImage first. Null shapes
		/// and null images are ignored.
		/// </summary>
		public void SaveImage(IShape customShape, Image img)
		{
			if (null != customShape && null != img && !htImages.Contains(customShape))
			{
				htImages.Add(customShape, img);
			}
		}
	}

}
