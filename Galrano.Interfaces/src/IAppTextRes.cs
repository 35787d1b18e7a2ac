/*
 * Contract for a keyed text table: rows are read, updated, copied or removed by key, columns are
 * inserted or removed, and languages are initialised singly or from a list.
 */
namespace Galrano.Interfaces
{
	using System.Collections;

	public interface IAppTextRes
    {
        void Init();
        void InitLanguage(string language);
        void InitLanguages(ArrayList languages);
        string Update(string key, string text);  
        string GetValue(string key);
        void Remove(string key);
        string CopyRow(string key);
        void InsertColumn(string text);
        void RemoveColumn(string key);
        string GetEmptyString();
	} 
}
