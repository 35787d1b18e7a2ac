using System;
using System.Drawing.Printing;

namespace Galrano.UI_Utils
{
	/// <summary>
	/// Summary description for PrinterInfo.
	/// </summary>
	public class PrinterInfo
	{
		/// <summary>
		/// Returns true when at least one printer is installed. With zero printers, print commands
		/// have no target.
		/// </summary>
		public static bool CheckInstalledPrinters()
		{
			return (0 == PrinterSettings.InstalledPrinters.Count)
				? false : true;
		}
	}
}
