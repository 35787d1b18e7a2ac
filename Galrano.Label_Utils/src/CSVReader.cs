using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using Galrano.Interfaces;

namespace Galrano.Label_Utils
{
	/// <summary>
	/// CsvReader implements the existing interface IImportable. It has a method, which reads the csv-file line by line
	/// </summary>
	public class CSVReader : IImportable
	{
		/// <summary>
		/// Read once at construction, so a culture change later in the session does not affect this
		/// reader.
		/// </summary>
		private string separator = "";

		public CSVReader()
		{
			separator = Application.CurrentCulture.TextInfo.ListSeparator;
		}

		/// <summary>
		/// seperates the values from the string and puts them in an ArrayList
		/// </summary>
		/// <param name="filename"></param>
		/// <returns>entries</returns>
		public ArrayList ReadFile(string filename)
		{
			// On a read failure the error is shown, fileContent stays empty and an empty list is
			// returned, never null.
			StreamReader sr = null;
			string fileContent = "";
			try
			{
				sr = File.OpenText(filename);
				fileContent = sr.ReadToEnd();
			}
			catch(Exception E)
			{
				MessageBox.Show(E.Message.ToString());
			}
			finally
			{
				if (sr != null)
				{
					sr.Close();
				}
			}          
			// Each returned entry is one line with its fields joined by "\n", e.g. "a;b;c" with a
			// ";" separator becomes "a\nb\nc".
			return SeperateValues(fileContent);
		}
		
		/// <summary>
		/// seperates the content from the file string and puts every line in an ArrayList.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		private ArrayList SeperateValues(string text)
		{
			ArrayList entries = new ArrayList();
			// Splits on carriage returns and line feeds, so "\r\n", bare "\r" and bare "\n" each end a
			// line; the empty piece between "\r" and "\n" is dropped below.
			string [] lines = text.Split("\r\n".ToCharArray());

			foreach(string oneRecord in lines)
			{
				//remove \n left over from the line break
				string entry = oneRecord.Replace("\n", "");
				// replace every list separator with a new line
				entry = entry.Replace(separator, "\n");
				// Blank lines, including the empty piece after a trailing line break, are dropped
				// rather than added as empty records.
				if("" != entry)
				{
					entries.Add(entry);
				}
			}
			return entries;
		}
	}
}
