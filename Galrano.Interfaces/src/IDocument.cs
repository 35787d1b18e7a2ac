/*
 * Contract for a paged document of labels. It keeps a list of pages with a current page, which the
 * First, Prev, Next and LastPage methods and SetCurrentPage move. It also holds a layer manager,
 * default line colour, style and width, an int key generator and keyed settings. As an
 * IUndoElement and ICloneable, a whole document can take part in undo and be copied. Listeners
 * subscribe with a PageChange callback, and FireDocumentChangedEvent raises a change on demand.
 */
namespace Galrano.Interfaces 
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;

	public interface IDocument : IUndoElement, ICloneable
	{
		bool IsDirty {get; set;}
		void Init();
		void InitLayers();
		ILayerManager GetLayerManager();
		void AddLayers(ArrayList layers);
        void AddPage();
        void AddPage(IPage newPage);
		void RemoveCurrentPage();
        void RemovePages();
		IPage GetCurrentPage();
        int GetCurrentPagePos();
        int GetPageCount();
        void FirstPage();
        void PrevPage();
        void NextPage();
        void LastPage();
		IPage GetFirstPage();
		ArrayList GetPages();
		IPage GetPage(int pageNr);
		void SetCurrentPage(IPage page);
        void SetCurrentPage(int idx);
		void DeleteEmptyPages();
        bool IsLastPage(IPage page);

		/// <summary>
		/// IModel and IModelManager also offer a CreateKey method returning an int.
		/// </summary>
		int CreateKey();
		Color LineColor {get; set;}
		DashStyle LineStyle {get; set;}
		int LineWidth {get; set;}
		void FireDocumentChangedEvent();
		void RegisterEventHandler(PageChange handlerChanged);

		IPage FindPage(ILabel label);
		ILabel FindLabel(Point pt);
		ArrayList GetLabels();
		ArrayList GetLabelShapes();
		ArrayList GetShapes();
		ArrayList GetLabelTextFields();
		IShape GetLabelTextField(int idx);

        /// <summary>
        /// MoveLabel needs both the source and the destination page, so a caller must first know
        /// which page holds the label, for instance through FindPage.
        /// </summary>
        void MoveLabel(ILabel label, IPage srcPage, IPage destPage);

		void SetDocumentSetting(string key, object value);
		object GetDocumentSetting(string key);

        void RearrangePositions();
	}
}
