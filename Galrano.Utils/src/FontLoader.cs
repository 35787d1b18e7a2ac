using System;
using System.Collections;
using System.Drawing;

namespace Galrano.Utils
{
	/// <summary>
	/// Loader class for fonts
	/// </summary>
	public sealed class FontLoader
	{
		#region declarations & constructors
		private static FontLoader theInstance = null;
		ArrayList fonts = new ArrayList();
		private FontLoader()
		{
			// The installed fonts are read once, when the singleton is first created; fonts
			// installed later are not listed.
			InitFonts();
		}
		#endregion

		#region public methods
		/// <summary>
		/// returns the only instance of FontLoader class
		/// </summary>
		public static FontLoader Instance()
		{
			if (theInstance == null)
			{
				theInstance = new FontLoader();
			}
			return theInstance;
		}
		
		/// <summary>
		/// returns a list of all fonts available
		/// </summary>
		public ArrayList GetFonts()
		{
			// Returns the live list, so changes made by callers affect every later caller.
			return fonts;
		}
		#endregion

		#region private methods
		/// <summary>
		/// loads all installed fonts that have a usable style
		/// </summary>
		private void InitFonts()
		{
			fonts.Clear();
			Font fontOK = null;
			
			// Each family is tried separately, so one font that fails to load is logged and
			// skipped without stopping the loop.
			foreach(FontFamily family in FontFamily.Families)
			{
				try
				{
					MyFontStyle fontStyle = GetFontStyle(family);
					if(fontStyle != null)
					{
						// Sample fonts are made at size 8 with the first style the family
						// supports.
						fontOK = new Font(family.Name, 8, fontStyle.FontStyle);
						fonts.Add(fontOK);
					}
					else
					{
						// font has no style
						Logger.Instance().Log(Logger.Severity.Warning, string.Format("FontLoader::InitFonts(): Font '{0}' has no style!", family));
					}
				}
				catch(Exception e)
				{
					Logger.Instance().Log(Logger.Severity.Warning, "FontLoader::InitFonts(): " + e.Message);
				}
			}
		}
		
		/// <summary>
		/// returns the style of a font
		/// </summary>
		public MyFontStyle GetFontStyle(FontFamily family)
		{
			// Never returns null; for a null family or a family with none of the styles checked,
			// FontStyle stays at its default value.
			MyFontStyle fontStyle = new MyFontStyle();
			
			if (family == null)
			{
				return fontStyle;
			}
			
			// Styles are tried in a fixed order and the first available one wins, Regular first.
			if(family.IsStyleAvailable(FontStyle.Regular))
			{
				fontStyle.FontStyle = FontStyle.Regular;
			}
			else if(family.IsStyleAvailable(FontStyle.Bold))
			{
				fontStyle.FontStyle = FontStyle.Bold;
			}
			else if(family.IsStyleAvailable(FontStyle.Italic))
			{
				fontStyle.FontStyle = FontStyle.Italic;
			}
			else if(family.IsStyleAvailable(FontStyle.Underline))
			{
				fontStyle.FontStyle = FontStyle.Underline;
			}
			else if(family.IsStyleAvailable(FontStyle.Strikeout))
			{
				fontStyle.FontStyle = FontStyle.Strikeout;
			}
			
			return fontStyle;
		}
	}
	#endregion
}
