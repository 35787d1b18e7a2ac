/*
 * Contract for file work. Catalogue paths are registered and each maps to an IModel through
 * GetModel. Arbitrary objects are saved and loaded. Files are also searched by extension,
 * decompressed, copied and deleted, and directories are created.
 */
namespace Galrano.Interfaces
{
	using System.Collections;

	/// <summary>
	/// Verwaltung der Dateinen:
	/// - Dokumente 
	/// - Kataloge
	/// - sonstige datenbezogenen Texte
	/// </summary>
	public interface IFileManager
    {
        void AddCatalog(string catalogFilePath);
        void AddCatalogs(ArrayList catalogFilePathes);
        /// <summary>
        /// searchSubDir decides whether the search goes into subdirectories as well.
        /// </summary>
        ArrayList SearchFiles(string path, string fileExtension, bool searchSubDir);
        IModel GetModel(string catalogFilePath);
        ArrayList GetCatalogFilePathes();

        bool SaveFile(string fileName, object objToSave);
        object LoadFile(string path);
        ArrayList DecompressFile(string file, bool allCfxFiles);
        void DeleteFile(string file);
        /// <summary>
        /// overWrite decides whether an existing targetFile may be replaced, and the bool result
        /// reports the outcome.
        /// </summary>
        bool CopyFile(string file, string targetFile, bool overWrite);
        void CreateDirectory(string dir);
	}
}
