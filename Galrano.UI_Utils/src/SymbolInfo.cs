using System;

namespace Galrano.UI_Utils
{
	/// <summary>
	/// Summary description for SymbolInfo.
	/// </summary>
	public class SymbolInfo
	{
		#region getter/setter
		public string Owner { get { return owner; } }
		public string Path { get { return path; } }
		public string Name { get { return name; } }
		#endregion
		#region c'tor
		/// <summary>
		/// The owner is stored lower-case so comparisons ignore case. A null owner or path throws
		/// here.
		/// </summary>
		public SymbolInfo(string owner, string path)
		{
			this.owner = owner.ToLower();
			this.path = path;
			this.name = GetName();
		}
		#endregion

		#region public methods
		/// <summary>
		/// The text starts with the ignore prefix, so if this object is used as a key or caption,
		/// LanguageSwitcher leaves it untranslated.
		/// </summary>
		public override string ToString() 
		{
			return "ignore_SymbolInfo";
		}
		#endregion
		#region private methods
		/// <summary>
		/// Returns the part after the last backslash or slash, for example "a\\b\\c.sym" gives
		/// "c.sym". A path with neither gives "".
		/// </summary>
		private string GetName()
		{
			int pos = path.LastIndexOfAny(new char[] {'\\', '/'});
			if (-1 != pos)
				return path.Substring(pos+1);
			return "";

		}
		#endregion
		#region member
		private string owner;
		private string path;
		private string name;
		#endregion
	}
}
