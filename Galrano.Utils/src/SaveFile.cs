/*
 * Wraps a SaveFileDialog. The constructor sets the suggested name and start folder, and Save shows
 * the dialog with a filter and returns the chosen path and its folder.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;

namespace Galrano.Utils
{
	/// <summary>
	/// Summary description for Save.
	/// </summary>
	public class SaveFile
	{
		private SaveFileDialog dlg;
		private string lastOpenedDir = "";

		public SaveFile(string fileName, string initialDir)
		{
			Logger.Instance().Log(Logger.Severity.Info, string.Format("SaveFile::SaveFile({0})", fileName));
			dlg = new SaveFileDialog();
			dlg.InitialDirectory=initialDir;
			dlg.FilterIndex = 0;
			dlg.RestoreDirectory = true ;
			dlg.FileName = fileName;
		}

		/// <summary>
		/// On cancel, both the result and lastOpenedDir are "". On OK, lastOpenedDir is the folder
		/// last recorded by CheckFile, which keeps an earlier value if the chosen folder does not
		/// exist.
		/// </summary>
		public string Save(string fileType, out string lastOpenedDir)
		{
			Logger.Instance().Log(Logger.Severity.Info, string.Format("SaveFile::Save()"));
			dlg.Filter = fileType;

			if(DialogResult.OK == dlg.ShowDialog())
			{
				CheckFile(dlg.FileName);

				lastOpenedDir = this.lastOpenedDir;
				return dlg.FileName;
			}
			else
			{
				lastOpenedDir = "";
				return "";
			}
		}

		private void CheckFile(string file)
		{
			FileInfo fi = new FileInfo(file);
			
			
			// a new file's folder counts too
			if(true == fi.Directory.Exists)
			{
				lastOpenedDir = fi.DirectoryName;
			}
		}
	}
}
