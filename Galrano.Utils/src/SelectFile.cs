using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;


namespace Galrano.Utils
{
	/// <summary>
	/// dialog for file selecting
	/// </summary>
	public class SelectFile
	{

		private OpenFileDialog dlg;


		/// <summary>
		/// this class constructor
		/// </summary>
		/// <param name="initialDir">initial dir in explorer</param>
		/// <param name="multi">can select multiple files ?</param>
		public SelectFile(string initialDir, bool multi)
		{
			// Set initial params
			dlg = new OpenFileDialog();
			dlg.InitialDirectory = initialDir;
			dlg.FilterIndex = 0;
			// The dialog puts the process's current directory back after closing, so relative
			// paths elsewhere are unaffected.
			dlg.RestoreDirectory = true;
			dlg.Multiselect = multi;
		}



		/// <summary>
		/// search for file
		/// </summary>
		/// <param name="lastOpenedDir">last selected dir</param>
		/// <param name="fileType">file format</param>
		/// <returns>array list of file object</returns>
		public ArrayList SearchFile(out string lastOpenedDir, string fileType)
		{
			// The filter must use the "description|pattern" pairs that OpenFileDialog expects,
			// otherwise setting it throws.
			dlg.Filter = fileType;

			return Search(out lastOpenedDir);
		}

		/// <summary>
		/// search specific image file
		/// </summary>
		/// <param name="lastOpenedDir">last selected dir</param>
		/// <returns>image object</returns>
		public Image SearchImage(out string lastOpenedDir)
		{
			Image backgroundImage = null;

			dlg.Filter = "Image files (*.jpg,*.jpeg,*.gif,*.png)|*.jpg;*.jpeg;*.gif;*.png";

			ArrayList searchResult = Search(out lastOpenedDir);
			// Any count other than one, including a cancelled dialog, a multi-file pick or a file
			// deleted before the check, leaves the result null.
			if(1 == searchResult.Count)
			{
				// The stream is not closed here, since a Bitmap built from a stream needs that
				// stream to stay open for the image's lifetime.
				FileStream fileStream = File.OpenRead(Convert.ToString(searchResult[0]));
				backgroundImage = new Bitmap(fileStream);
			}

			return backgroundImage;
		}


		/// <summary>
		/// search image file
		/// </summary>
		/// <param name="lastOpenedDir">last selected dir</param>
		/// <returns>array list of file object</returns>
		public ArrayList SearchImageFile(out string lastOpenedDir)
		{
			dlg.Filter = "Image files (*.jpg,*.jpeg,*.gif,*.png)|*.jpg;*.jpeg;*.gif;*.png";

			return Search(out lastOpenedDir);
		}







		/// <summary>
		/// main search
		/// </summary>
		/// <param name="lastOpenedDir">last selected dir</param>
		/// <returns>array list of file object</returns>
		private ArrayList Search(out string lastOpenedDir)
		{

			ArrayList result = new ArrayList();

			if(DialogResult.OK == dlg.ShowDialog())
			{
				foreach(string file in dlg.FileNames)
				{
					// Check (and add) selected file to list
					if(CheckFile(file))
					{
						result.Add(file);
					}
				}

				// This is the folder of the last existing file in the selection, or an empty
				// string if none of the chosen files still exist.
				lastOpenedDir = this.lastOpenedDir;
			}
			else
			{
				// A cancelled dialog reports an empty folder and an empty list, never null.
				lastOpenedDir = "";
			}
			return result;
		}


		
		private string lastOpenedDir = "";


		/// <summary>
		/// check file and save its directory
		/// </summary>
		/// <param name="file">file name</param>
		/// <returns>true if file successfully selected</returns>
		private bool CheckFile(string file)
		{
			// Files that vanished after being picked are skipped, so the list can hold fewer
			// entries than the user chose.
			FileInfo fileInfo = new FileInfo(file);

			if(fileInfo.Exists)
			{
				lastOpenedDir = fileInfo.DirectoryName;
				return true;
			}

			return false;
		}

	}
}
