/*
 * Lists, extracts, counts and creates zip archives through SharpZipLib for FileManager's catalog
 * files. The three stream fields are shared by all methods. Each method opens the streams it
 * needs, and its finally block closes them and resets them to null, so no stream stays open
 * between calls. CreateZipEntry works only while CreateZipFile has zipOutputStream open.
 */
using System;
using System.IO;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip;

namespace Galrano.Utils
{
	/// <summary>
	/// Summary description for CompressionManager.
	/// </summary>
	public class CompressionManager
	{
		private ZipInputStream zipInputStream = null;
		private ZipOutputStream zipOutputStream = null;
		private FileStream fs = null;

		public CompressionManager()
		{
		}

		/// <summary>
		/// Keeps the ZipEntry objects whose names end in ".cfx" or ".CFX"; a mixed case such as
		/// ".Cfx" is skipped. If reading fails partway, the error is logged and the entries found
		/// so far are returned, so an unreadable file yields an empty list.
		/// </summary>
		public ArrayList GetIncludedCfxFiles(string file)
		{
			ArrayList entries = new ArrayList();

			try
			{
				zipInputStream = new ZipInputStream(File.OpenRead(file));
							
				ZipEntry theEntry = null;
				while ((theEntry = zipInputStream.GetNextEntry()) != null)
				{					
					// only pictograms
					if(true == theEntry.Name.EndsWith(".cfx")
						|| true == theEntry.Name.EndsWith(".CFX"))
					{
						entries.Add(theEntry);
					}
				}
			}
			catch(Exception e)
			{
				Logger.Instance().Log(Logger.Severity.Error, string.Format("CompressionManager::GetIncludedCfxFiles(): Cannot read \"{0}\": \"{1}\"!", file, e.Message));
			}
			finally
			{
				if(null != zipInputStream) 
				{
					zipInputStream.Close(); 
					zipInputStream = null;
				}
			}
			return entries;
		}

		/// <summary>
		/// Returns the extracted path, or "" when an argument is empty, when no entry's name equals
		/// file exactly, or when extraction throws. Only the first matching entry is written.
		/// </summary>
		public string ExtractZipEntry(string file, string zipFile)
		{
			if("" == file || "" == zipFile) return "";

			string filename = "";
			

			try
			{
				zipInputStream = new ZipInputStream(File.OpenRead(zipFile));

				ZipEntry theEntry = null;
				while ((theEntry = zipInputStream.GetNextEntry()) != null)
				{
					// extract cfx file
					if(file == theEntry.Name)
					{
						//target path, in the temp folder whatever folders the entry's name holds
						filename = string.Format("{0}\\{1}", Environment.GetEnvironmentVariable("Temp"), Path.GetFileName(file.Replace('\\', '/')));

						// unzip
						int size = 2048;
						byte[] data = new byte[size];

						fs = new FileStream(filename, FileMode.Create);
						while (true) 
						{
							// Copies in 2048-byte chunks until Read returns 0; the last Write, of
							// 0 bytes, writes nothing.
							size = zipInputStream.Read(data, 0, data.Length);
							fs.Write(data, 0, size);
							
							if (0 == size) break;
						}
						break;
					}
				}				
				zipInputStream.Close();

				return filename;
			}
			catch
			{	// e.g. falscher Name
				Logger.Instance().Log(Logger.Severity.Error, string.Format("CompressionManager::ExtractZipEntry(): Cannot Extract\"{0}\"from\"{1}\"!", file, zipFile));
				return "";
			}
			finally
			{
				if(null != fs) 
				{
					fs.Close(); 
					fs = null;
				}
				if(null != zipInputStream) 
				{
					zipInputStream.Close(); 
					zipInputStream = null;
				}
			}
		}

		/// <summary>
		/// Writes fileToZip as the only entry of a new archive, replacing any file at zipFile. An
		/// empty argument or any exception, which is logged, gives false.
		/// </summary>
		public bool CreateZipFile(string fileToZip, string zipFile)
		{
			if("" == fileToZip || "" == zipFile) return false;			

			try
			{
				zipOutputStream = new ZipOutputStream(File.Create(zipFile));
				zipOutputStream.SetLevel(9);
				fs = File.OpenRead(fileToZip);
						
				byte[] data = new byte[fs.Length];
				fs.Read(data, 0, data.Length);

				// The entry has to be opened on zipOutputStream before Write is called, so the
				// data lands inside it.
				CreateZipEntry(fileToZip);

				// write zip				
				zipOutputStream.Write(data, 0, data.Length); // write zip data
				zipOutputStream.Finish();

				return true;
			}
			catch(Exception e)
			{
				Logger.Instance().Log(Logger.Severity.Error, string.Format("CompressionManager::CreateZipFile(): Cannot create zipfile \"{0}\": \"{1}\"!", zipFile, Convert.ToString(e)));
				return false;
			}
			finally
			{
				if(null != zipOutputStream) 
				{
					zipOutputStream.Close(); 
					zipOutputStream = null;
				}
				if(null != fs) 
				{
					fs.Close(); 
					fs = null;
				}
			}
		}

		/// <summary>
		/// Names the entry by the bare file name, so C:\x\a.cfx is stored as a.cfx with no folders.
		/// </summary>
		private void CreateZipEntry(string fileToZip)
		{
			FileInfo entry = new FileInfo(fileToZip);

			//create zip entry
			ZipEntry ze = new ZipEntry(entry.Name);
			zipOutputStream.PutNextEntry(ze);
		}

		/// <summary>
		/// Any error returns 0, so a missing archive counts the same as an empty one.
		/// FileManager.CompressFile only rewrites an existing archive when this count is 1.
		/// </summary>
		public int GetNumberOfZipEntries(string zipFile)
		{
			try
			{
				zipInputStream = new ZipInputStream(File.OpenRead(zipFile));
				int entryCount = 0;
				while (zipInputStream.GetNextEntry() != null)
				{			
					entryCount++;
				}
				return entryCount;
			}
			catch
			{
				return 0;
			}
			finally
			{
				if(null != zipInputStream) 
				{
					zipInputStream.Close(); 
					zipInputStream = null;
				}
			}
		}
	}
}
