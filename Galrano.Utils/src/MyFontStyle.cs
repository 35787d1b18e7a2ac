using System.Drawing;

namespace Galrano.Utils
{
	/// <summary>
	/// Font style including regular character checking
	/// </summary>
	public class MyFontStyle
	{
		#region declarations
		FontStyle fontStyle;
		/// <summary>
		/// Defaults to true, and nothing shown here ever sets it to false.
		/// </summary>
		bool hasRegularStyle = true; // needed because font <Broadway> has no regular character (freetype pre 13.1-4)
		#endregion
		
		#region properties
		/// <summary>
		/// font style 
		/// </summary>
		public FontStyle FontStyle 
		{
			get	{ return fontStyle;	}
			set	{ fontStyle = value; }
		}
		
		/// <summary>
		/// true if there are regular characters
		/// </summary>
		public bool HasRegularStyle
		{
			get { return hasRegularStyle; }
			set { hasRegularStyle = value; }
		}
	}
	#endregion
}
