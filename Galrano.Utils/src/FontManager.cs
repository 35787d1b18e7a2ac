/*
 * Holds a shape's font settings and turns them into a System.Drawing Font on demand. GetFont takes
 * a base style for the family from the FontLoader singleton and ORs the bold, italic and underline
 * flags onto it, while SetFont reads those values back from an existing Font. SetValues copies
 * chosen categories from another manager, and GetCopy copies every field. Serialization writes
 * every field except the family; the deserializing constructor restores each field on its own,
 * logging a warning and using the default whenever one is missing.
 */
using System;
using System.Drawing;
using Galrano.Interfaces;
using System.Runtime.Serialization;

namespace Galrano.Utils
{
	/// <summary>
	/// FontManager used by shapes to set font properties
	/// </summary>
	[Serializable]
	public class FontManager : IFontManager, ISerializable
	{
		#region declarations
		/// <summary>
		/// Field initializers also run in the deserializing constructor, and GetObjectData never
		/// writes the family, so a deserialized manager keeps this Arial family whatever fontName
		/// it restores.
		/// </summary>
		FontFamily fontFamily = new System.Drawing.FontFamily("Arial");
		string fontName = "Arial";
		float fontSize = 10f;
		bool fontBold = false;
		bool fontItalic = false;
		bool fontUnderline = false;
		/// <summary>
		/// Colour and the two alignments are carried for callers; GetFont does not use them.
		/// </summary>
		Color fontColor = Color.Black;
		StringAlignment fontAlignHor = StringAlignment.Near;
		StringAlignment fontAlignVer = StringAlignment.Near;
		#endregion

		#region properties
		/// <summary>
		/// font family property
		/// </summary>
		public FontFamily FontFamily
		{
			get { return fontFamily; }
			set { fontFamily = value; }
		}
	
		/// <summary>
		/// font name property
		/// </summary>
		public string FontName
		{
			get { return fontName; }
			set { fontName = value; }
		}

		/// <summary>
		/// font size property
		/// </summary>
		public float FontSize
		{
			get { return fontSize; }
			set { fontSize = value; }
		}

		/// <summary>
		/// font bold property
		/// </summary>
		public bool FontBold
		{
			get { return fontBold; }
			set { fontBold = value; }
		}

		/// <summary>
		/// font italic property
		/// </summary>
		public bool FontItalic
		{
			get { return fontItalic; }
			set { fontItalic = value; }
		}

		/// <summary>
		/// font underline property
		/// </summary>
		public bool FontUnderline
		{
			get { return fontUnderline; }
			set { fontUnderline = value; }
		}

		/// <summary>
		/// font color property
		/// </summary>
		public Color FontColor
		{
			get { return fontColor; }
			set { fontColor = value; }
		}

		/// <summary>
		/// horizontal allignment property 
		/// </summary>		
		public StringAlignment FontAlignHor
		{
			get { return fontAlignHor; }
			set { fontAlignHor = value; }
		}
		/// <summary>
		/// vertical alignment property
		/// </summary>
		public StringAlignment FontAlignVer
		{
			get { return fontAlignVer; }
			set { fontAlignVer = value; }
		}
		#endregion

		#region constructors
		/// <summary>
		/// default constructor
		/// </summary>
		public FontManager(){}
		#endregion
	
		#region Font and fontstyle maintenance
		/// <summary>
		/// creates a new font out of the saved data
		/// </summary>
		public Font GetFont()
		{
			// create the specialized fontStyle
			MyFontStyle fontStyle = FontLoader.Instance().GetFontStyle(fontFamily);
		
			// The base style is Regular when the family offers it, otherwise the first available
			// of Bold, Italic, Underline and Strikeout, and the flags below are ORed onto it; a
			// Bold-only family with fontItalic set yields Bold | Italic. The style comes from
			// fontFamily while the font is built from fontName, so SetFont and SetValues set both
			// together.
			FontStyle newFontStyle = fontStyle.FontStyle;
			
			if (fontBold)
				newFontStyle = newFontStyle | FontStyle.Bold;

			if(fontItalic)
				newFontStyle = newFontStyle | FontStyle.Italic;

			if(fontUnderline)
				newFontStyle = newFontStyle | FontStyle.Underline;
			
			// Any exception from the Font constructor, such as a style the named family lacks or a
			// size not above zero, is swallowed, so callers must expect null.
			Font font = null;
			try
			{
				font = new Font(fontName, fontSize, newFontStyle);
			}
			catch
			{
				font = null;
			}
			return font;
		}
	
		/// <summary>
		/// takes the values from the font and saves then internally
		/// </summary>
		public void SetFont(Font font)
		{
			// A null font leaves every field unchanged; colour and alignments are never touched
			// here because a Font carries none of them.
			if (font != null)
			{
				fontFamily = font.FontFamily;
				fontName = font.Name;
				fontSize = font.Size;
				fontBold = font.Bold;
				fontItalic = font.Italic;
				fontUnderline = font.Underline;
			}
		}
		#endregion
			
		#region ICloneable Members
		/// <summary>
		/// returns a copy with the current FontManager
		/// </summary>
		public object GetCopy()
		{
			// Value fields are copied, while the FontFamily reference is shared with this instance
			// rather than duplicated.
			FontManager copy = new FontManager();

			copy.FontFamily			= this.FontFamily;
			copy.FontName			= this.FontName;
			copy.FontSize			= this.FontSize;

			copy.FontBold			= this.FontBold;
			copy.FontItalic			= this.FontItalic;
			copy.FontUnderline		= this.FontUnderline;

			copy.FontColor			= this.FontColor;
			copy.FontAlignHor		= this.FontAlignHor;
			copy.FontAlignVer		= this.FontAlignVer;

			return copy;
		}
		#endregion
		
		#region IFontManager Members
		/// <summary>
		/// sets the fontmanager values depending on the font category
		/// </summary>
		public void SetValues(IFontManager fontMgr, FontCategory category)
		{
			// The family goes with the name; each value follows its category.
			if (category == FontCategory.All || category == FontCategory.FontName)
			{
				FontFamily = fontMgr.FontFamily;
				FontName = fontMgr.FontName;
			}
			
			// All passes every block and copies all nine values; each other category listed here
			// enters only its own block, so FontSize, for example, copies just the size.
			if (category == FontCategory.All || category == FontCategory.FontSize)
			{
				FontSize = fontMgr.FontSize;
			}
			
			if (category == FontCategory.All || category == FontCategory.FontStyle)
			{
				// The three style flags move together under the single style category.
				FontBold = fontMgr.FontBold;
				FontItalic = fontMgr.FontItalic;
				FontUnderline = fontMgr.FontUnderline;
			}
			
			if (category == FontCategory.All || category == FontCategory.FontColor)
			{
				FontColor = fontMgr.FontColor;
			}
			
			if (category == FontCategory.All || category == FontCategory.FontAlignmentHor)
			{
				FontAlignHor = fontMgr.FontAlignHor;
			}
			
			if (category == FontCategory.All || category == FontCategory.FontAlignmentVer)
			{
				FontAlignVer = fontMgr.FontAlignVer;
			}
		}
		#endregion
		
		#region ISerializable Members
		/// <summary>
		/// serialisation 
		/// </summary>
		public void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			// Keys written here must match those read by the deserializing constructor; the family
			// is not written, so only fontName names the font after a round trip.
			info.AddValue("fontName", fontName);
			info.AddValue("fontSize", fontSize);
			info.AddValue("fontBold", fontBold);
			info.AddValue("fontItalic", fontItalic);
			info.AddValue("fontUnderline", fontUnderline);
			info.AddValue("fontColor", fontColor);
			info.AddValue("fontAlignHor", fontAlignHor);
			info.AddValue("fontAlignVer", fontAlignVer);
		}

		/// <summary>
		/// deserialisation and error handling
		/// </summary>
		public FontManager(SerializationInfo info, StreamingContext context)
		{
			// Each value is read in its own try block, so a missing key resets only that field and
			// logs a warning while the rest still load; every fallback equals the field
			// initializer.
			try
			{
				fontName = info.GetString("fontName");
			}
			catch
			{
				fontName = "Arial";
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("FontManager: fontName not found, initialising with default font"));
			}
			
			try
			{
				// The size was written as a float and is read back as a double, then narrowed to
				// float again.
				fontSize = (float)info.GetDouble("fontSize");
			}
			catch
			{
				fontSize = 10;
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("FontManager: fontSize not found, initialising with default size"));
			}
			
			try
			{
				fontBold = info.GetBoolean("fontBold");
			}
			catch
			{
				fontBold = false;
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("FontManager: fontBold not found, initialising with false"));
			}
			
			try
			{
				fontItalic = info.GetBoolean("fontItalic");
			}
			catch
			{
				fontItalic = false;
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("FontManager: fontItalic not found, initialising with false"));
			}
			
			try
			{
				fontUnderline = info.GetBoolean("fontUnderline");
			}
			catch
			{
				fontUnderline = false;
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("FontManager: fontUnderline not found, initialising with false"));
			}
			
			try
			{
				fontColor = (Color)info.GetValue("fontColor", typeof(Color));
			}
			catch
			{
				// A missing colour falls back to the Black of the default constructor.
				fontColor = Color.Black;
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("FontManager: fontColor not found, initialising with default color"));
			}
			
			try
			{
				// The alignment comes back boxed and is unboxed to StringAlignment; a missing or
				// unconvertible entry falls back to Near.
				fontAlignHor = (StringAlignment)info.GetValue("fontAlignHor", typeof(StringAlignment));
			}
			catch
			{
				fontAlignHor = StringAlignment.Near;
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("FontManager: fontAlignHor not found, initialising with default alignment"));
			}
			
			try
			{
				fontAlignVer = (StringAlignment)info.GetValue("fontAlignVer", typeof(StringAlignment));
			}
			catch
			{
				fontAlignVer = StringAlignment.Near;
				Logger.Instance().Log(Logger.Severity.Warning, string.Format("FontManager: fontAlignVer not found, initialising with default alignment"));
			}
		}
		#endregion
	}
}
