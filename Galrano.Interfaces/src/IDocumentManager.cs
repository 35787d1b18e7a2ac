/*
 * Contract for the document lifecycle: create, load or save through a file path with a bool
 * result, clear, replace through SetDocument, and reach its tools, layers and dirty flag.
 */
namespace Galrano.Interfaces 
{
	public interface IDocumentManager
	{
		void CreateDocument();
		bool SaveDocument(string file);
		bool LoadDocument(string file);
		void ClearDocument();
		void SetDirty(bool isDirty);
		IPageFormat CreatePageFormat();
		IDocument GetDocument();
		IDocumentToolBox GetDocumentTools();
		IDocumentAccessor GetDocumentAccessor(IShape shape);
		ILayerManager GetLayerManager();
		void RegisterEventHandler(DocumentChange handler);
		void SetDocument(IDocument doc);
	} 
}
