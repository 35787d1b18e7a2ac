using System;
using System.IO;
using Galrano.Interfaces;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip; 
using System.Windows.Forms;

namespace Galrano.Utils
{		
	public class FileManager: IFileManager
	{
		private Hashtable catalogs = new Hashtable();
		private MyXmlWriter writer = null;
		private CompressionManager compressionMgr = new CompressionManager();
		private string appDataPath = string.Format("{0}\\Data", Application.StartupPath);
		
		public FileManager()
		{
		}

		#region IFileManager Members

		/// <summary>
		/// Load the catalog from given file path and add it to the catalog list
		/// </summary>
		/// <param name="catalogFilePath"></param>
		public void AddCatalog(string catalogFilePath)
		{
			if (true == catalogs.ContainsKey(catalogFilePath))
			{
				catalogs.Remove(catalogFilePath);
			}
			object obj = LoadFile(catalogFilePath);
			if (null == obj)
			{
				Logger.Instance().Log(Logger.Severity.Error, string.Format("Cannot load CatalogFile: \"{0}\"", catalogFilePath));
				return;
			}			
			catalogs.Add(catalogFilePath, obj);
		}

		/// <summary>
		/// Add a list of catlogs specified by its file names
		/// </summary>
		/// <param name="catalogFilePathes"></param>
		public void AddCatalogs(ArrayList catalogFilePathes)
		{
			if(null != catalogFilePathes)
			{						
				foreach (string filename in catalogFilePathes)
				{
					if(true == filename.EndsWith(".zip") || true == filename.EndsWith(".ZIP"))
					{
						foreach(ZipEntry entry in compressionMgr.GetIncludedCfxFiles(filename))
						{
							if(true == IsNewer(entry))
							{
								string zipEntryPath = compressionMgr.ExtractZipEntry(entry.Name, filename);
								FileInfo fiEntry = new FileInfo(zipEntryPath);
								// in the form SearchFiles gives, which finds this file at the next start
								string targetPath = Path.GetFullPath(string.Format("{0}\\{1}", appDataPath , fiEntry.Name));
								if(true == CopyFile(zipEntryPath, targetPath, true))
								{
									// load catalog into memory
									AddCatalog(targetPath);
								}
								// clear temp files
								DeleteFile(zipEntryPath);
							}							
						}
					}
					else
					{
						AddCatalog(filename);
					}
				} 
			}
		}				

		/// <summary>
		/// Returns a list of catalog file pathes from the loaded files
		/// </summary>
		/// <returns>An ArrayList of loaded file pathes</returns>
		public ArrayList GetCatalogFilePathes()
		{
			return new ArrayList(catalogs.Keys);
		}
		
	    /// <summary>
        /// Returns a given catalog from the global catalog list. If a catalog is not loaded yet, 
        /// it is read from the given catalogFilePath. If 
        /// the catalog file cannot be read null is returned
        /// </summary>
        /// <param name="catalogFilePath">CatalogFilePath which identifies the catalog</param>
        /// <returns>A reference to an object of type IModel or null if cannot load</returns>
		public IModel GetModel(string catalogFilePath)
		{
			if (true == catalogs.ContainsKey(catalogFilePath))
			{
				return (IModel)catalogs[catalogFilePath];
			}
			object obj = LoadFile(catalogFilePath);
			if (null != obj)
			{
				return (IModel)obj;
			}
			return null;
		}
		
		/// <summary>
		/// Searches specified files in a directory (and all sub directories)
		/// </summary>
		/// <param name="path">directory base path</param>
		/// <param name="fileExtension">file extension to search e.g. *.doc</param>
		/// <param name="searchSubDir">if true, subdirectories are searched as well</param>
		/// <returns>An ArrayList with found file pathes or an empty ArrayList</returns>
		public ArrayList SearchFiles(string path, string fileExtension, bool searchSubDir)
		{	
			// alle files anzeigen
			ArrayList ar = new ArrayList();

			if(false == Directory.Exists(path))
			{
 				Logger.Instance().Log(Logger.Severity.Warning, string.Format("FileManager::SearchFiles() Can't find directory \"{0}\"", path));
				return ar;
			}
	
			// im root schauen
			if(false == searchSubDir)
			{
				ar = this.SearchDirectory(path, fileExtension);
			}
			else
			{
				// im root schauen			
				ar = this.SearchDirectory(path, fileExtension);
				
				// im jedem unterverzeichnis, mit dessen unterverzeichnissen
				string[] dirList = Directory.GetDirectories(path);
				foreach (string subdirName in dirList)
				{
					// hinzufügen
					ar.AddRange(this.SearchFiles(subdirName, fileExtension, true));
				}
			}
			return ar;
		}

		private ArrayList SearchDirectory(string path, string fileExtension)
		{
			ArrayList ar = new ArrayList();
		
			string[] pathArray = Directory.GetFiles(path, fileExtension);

			foreach (string filePath in pathArray)
			{
				ar.Add(Path.GetFullPath(filePath));
			}

			return ar;
		}

		/// <summary>
		/// Loads an element from a given path. The return value is the loaded object or null
		/// </summary>
		/// <param name="path">element path</param>
		/// <returns>reference to the loaded object</returns>
		public object LoadFile(string path)
		{
			Logger.Instance().Log(Logger.Severity.Info, string.Format("FileManager: LoadFile({0})", path));
			if(true == path.EndsWith(".zip") || true == path.EndsWith(".ZIP"))
			{
				ArrayList fileNames = this.DecompressFile(path, false);
				if(1 <= fileNames.Count)
				{
					path = Convert.ToString(fileNames[0]);
				}
			}
			// read actual file
			MyXmlReader reader = new MyXmlReader(path);
			return reader.ReadDataRoot();						 
		}

		#region save & restore
		/// <summary>
		/// Writes an element to a file. If fileName ends with ".lfx" then the file is written uncompressed,
		/// otherwise the zip file with objToSave will be written
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="objToSave"></param>
		/// <returns>boolean</returns>
		public bool SaveFile(string fileName, object objToSave)
		{
			writer = new MyXmlWriter(fileName); 
		
			// write file uncompressed
			if(true == fileName.EndsWith(".lfx") || true == fileName.EndsWith(".LFX"))
			{
				if(true == writer.WriteDataRoot(objToSave))
				{
					return true;					// kein komprimieren nötig da einfaches xml ...
				}
			}
			// write file compressed
			else
			{
				string tempFileName = GenerateTempFile(objToSave);
				if("" != tempFileName)
				{
					// zippen
					if(true == CompressFile(tempFileName, fileName))
					{
						DeleteFile(tempFileName);
						return true;
					}
				}			
			}
			return false;
		}

		/// <summary>
		/// deletes the given file
		/// </summary>
		/// <param name="file"></param>
		public void DeleteFile(string file)
		{
			try
			{
				File.Delete(file);
			}
			catch
			{
			}
		}

		/// <summary>
		///		compresses a given file to a .zip file
		///</summary>
		///<return value>			
		/// true file was zipped successfully 
        /// else if file was not zipped at all or if no actual file exists
        /// zip entry ungleich 0 or keine datei vorhanden
        /// false file was not zipped from some reasons
		/// </return>
		private bool CompressFile(string fileToCompress, string fileName)
		{			
			// overwrite filenameextension
			fileName = fileName.Replace(".cfx", ".zip");

			// create a new zip if not exists or if exists exactly one entry
			if( !File.Exists(fileName) 
				|| 1 == compressionMgr.GetNumberOfZipEntries(fileName))
			{
				return compressionMgr.CreateZipFile(fileToCompress, fileName);				
			}	
			else
			{
				Logger.Instance().Log(Logger.Severity.Error, string.Format("FileManager::CompressFile: More then 1 entry in {0}! Please choose another filename!", fileName));
			}
			return false;
		}

		///<summary>
		///decompresses a given file to a .cfx file
		///</summary>
        ///<return value></return>
		public ArrayList DecompressFile(string file, bool allCfxFiles)
		{						
			ArrayList entries = this.compressionMgr.GetIncludedCfxFiles(file);
			ArrayList filePathes = new ArrayList();

			if(false == allCfxFiles && 1 < entries.Count) // first cfx
			{
				entries.RemoveRange(1, (entries.Count-1));
			}
			foreach (ZipEntry entry in entries)
			{
				filePathes.Add(compressionMgr.ExtractZipEntry(entry.Name, file));
			}
			return filePathes;
		}

		/// <summary>
		///		writes a temporary file and return the actual path of the file
		///		needs .NET framework version >= 1.1
		///		if an error occurs it will return ""
		///</summary>		
		private string GenerateTempFile(object objToSave)
		{
			FileInfo tempFile = new FileInfo(writer.FileName);			
			string filename = string.Format("{0}\\{1}", Environment.GetEnvironmentVariable("Temp"), tempFile.Name.Replace(".zip", ".cfx"));
			writer.FileName = filename;
			
			if(true == writer.WriteDataRoot(objToSave))
			{
				return filename;
			}
			else
			{
				return "";
			}
		}
		#endregion

		public bool CopyFile(string file, string targetFile, bool overWrite)
		{
			FileInfo fi = new FileInfo(file);
			try
			{
				if(false == overWrite && File.Exists(targetFile)) return false;
				fi.CopyTo(targetFile, true);
				return true;
			}
			catch(Exception e)
			{
				Logger.Instance().Log(Logger.Severity.Error, string.Format("FileManager::CopyFile({0}): \"{1}\"", file, e.Message));
				return false;
			}
		}

		public void CreateDirectory(string dir)
		{
			if(true == Directory.Exists(dir)) return;
			try
			{
				Directory.CreateDirectory(dir);
			}
			catch
			{
				Logger.Instance().Log(Logger.Severity.Error, string.Format("FileManager::CreateDirectory({0})", dir));
			}
		}
		
		/// <summary>
		/// True if specified zipentry is newer than ake file existing in Data/ directory
		/// </summary>
		/// <param name="entry">ZipEntry element</param>
		/// <returns>Returns boolean</returns>
		private bool IsNewer(ZipEntry entry)
		{
			string filename = string.Format("{0}\\{1}", appDataPath, entry.Name);

			if(true == File.Exists(filename))
			{
				FileInfo fi = new FileInfo(filename);
				if(fi.LastWriteTime >= entry.DateTime)
				{
					return false;
				}
			}
			return true;
		}
		#endregion
	}
}
