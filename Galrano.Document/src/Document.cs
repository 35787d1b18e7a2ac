/*
 * Holds a drawing document: an ordered list of pages with a current page, a layer manager, a
 * settings table, default line attributes and a key counter. Adding or removing a page renumbers
 * every page's PagePosition to match its index, moves the current page and notifies page-change
 * handlers through SetCurrentPage. Changes to line attributes, pages or moved labels raise a
 * static DocumentChangedEvent shared by all Document instances, which DocumentManager subscribes
 * to. Labels, shapes and text fields are gathered by walking the pages in list order. Clone and
 * the ISerializable pair carry the same set of fields, and deserialization falls back to a default
 * with a logged warning for each missing entry.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using Galrano.Interfaces;
using Galrano.Utils;
using System.Runtime.Serialization;

namespace Galrano.Document
{
    [Serializable()]
    public class Document : IDocument, IUndoElement, ICloneable, ISerializable
    {
        #region Variables Declaration
        /// <summary>
        /// Static, so every Document instance, clones included, raises the same event; a handler
        /// registered once hears changes from any document.
        /// </summary>
        internal static DocumentChangedEvent onDocumentChanged = new DocumentChangedEvent();

        /// <summary>
        /// Free-form string-keyed settings; SetDocumentSetting adds or overwrites, and
        /// GetDocumentSetting returns null for a missing key.
        /// </summary>
        private Hashtable docSettings = new Hashtable();

        private ILayerManager layerMgr = new LayerManager();

        /// <summary>
        /// Setting IsDirty raises no change event, unlike the line attribute setters below; the
        /// flag is only read and written from outside.
        /// </summary>
        public bool IsDirty
        {
            get { return this.isDirty; }
            set { this.isDirty = value; }
        }
        private bool isDirty;

        /// <summary>
        /// Raised by SetCurrentPage on every call, including when the page is unchanged or null.
        /// </summary>
        private event PageChange onPageChanged;

        /// <summary>
        /// List order is page order; SetPagePositions keeps each page's PagePosition equal to its
        /// index after every insert or removal.
        /// </summary>
        private ArrayList pages = new ArrayList();
        
        /// <summary>
        /// Becomes null when the last page is removed, because RemovePage then asks GetPage(0) for
        /// a page that no longer exists.
        /// </summary>
        private IPage curPage = null;

        /// <summary>
        /// Next value CreateKey hands out; it is serialized and cloned, so keys keep counting after
        /// a reload or copy.
        /// </summary>
        private int keyIndex = 0;

        /// <summary>
        /// Starting line attributes of a new document; CreateDocument assigns the same values again
        /// through the properties.
        /// </summary>
        protected Color lineColor = Color.Black;
        protected DashStyle lineStyle = DashStyle.Solid;
        protected int lineWidth = 2;

        public Color LineColor
        {
            get { return this.lineColor; }
            // Fires the shared change event on every assignment, even when the value does not
            // change.
            set 
            { 
                this.lineColor = value; 
                this.FireDocumentChangedEvent();
            }
        }

        public DashStyle LineStyle
        {
            get { return this.lineStyle; }
            set 
            { 
                this.lineStyle = value;
                this.FireDocumentChangedEvent();
            }
        }

        public int LineWidth
        {
            get { return this.lineWidth; }
            set 
            { 
                this.lineWidth = value;
                this.FireDocumentChangedEvent();
            }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public Document()
        {
        }

        /// <summary>
        /// Initialize the current document context
        /// </summary>
        public void Init()
        {
            // With no pages the current page is left as it was.
            if(this.pages.Count > 0) 
            {
                this.SetCurrentPage(0);
            }
        }

        /// <summary>
        /// Initialize the basic layer structure
        /// </summary>
        public void InitLayers()
        {
            // Adds ten layers in order to whatever the manager already holds; only the tenth is
            // marked active.
            this.layerMgr.AddLayer(new Layer("layer_1"));
            this.layerMgr.AddLayer(new Layer("layer_2"));
            this.layerMgr.AddLayer(new Layer("layer_3"));
            this.layerMgr.AddLayer(new Layer("layer_4"));
            this.layerMgr.AddLayer(new Layer("layer_5"));
            this.layerMgr.AddLayer(new Layer("layer_6"));
            this.layerMgr.AddLayer(new Layer("layer_7"));
            this.layerMgr.AddLayer(new Layer("layer_8"));
            this.layerMgr.AddLayer(new Layer("layer_9"));
            Layer layer10 = new Layer("layer_10");
            layer10.IsActive = true;
            this.layerMgr.AddLayer(layer10);
        }

        /// <summary>
        /// Post-increment returns the current value and then advances it: on a fresh document the
        /// first call gives 0, the next 1.
        /// </summary>
        public int CreateKey()
        {
            return this.keyIndex++;
        }

        #region Event handling
        /// <summary>
        /// Register an event handler in order to inform a class 
        /// about current page modifications.
        /// </summary>
        /// <param name="handlerChanged">The event hadler which should be informed in case of page modifications.</param>
        public void RegisterEventHandler(PageChange handlerChanged)
        {
            // Multicast subscription; registering the same handler twice makes it run twice per
            // page change.
            this.onPageChanged += handlerChanged;
        }

        /// <summary>
        /// Unregister an event handler.
        /// </summary>
        /// <param name="handlerChanged">The event hadler which has been registered as event receiver.</param>
        public void UnRegisterEventHandler(PageChange handlerChanged)
        {
            this.onPageChanged -= handlerChanged;
        }
        #endregion

        #region Layers methods & properties

        public void AddLayers(ArrayList layers)
        {
            // The foreach casts each element to ILayer, so an element of any other type throws
            // InvalidCastException.
            foreach(ILayer layer in layers)
            {
                this.layerMgr.AddLayer(layer);
            }
        }

        public ILayerManager GetLayerManager()
        {
            return this.layerMgr;
        }
        #endregion
        #region Label methods

        public ArrayList GetLabels()
        {
            // A new list in page order, so callers may change it without touching the pages; the
            // label objects themselves are shared.
            ArrayList labels = new ArrayList();
            foreach(IPage page in pages)
            {
                labels.AddRange(page.GetLabels());
            }
            return labels;
        }

        public ArrayList GetLabelShapes()
        {
            ArrayList fields = new ArrayList();
            foreach(IPage page in pages)
            {  
                // Only labels held by pages are visited; each label's shapes are taken with the
                // same flags used by the text field lookups below.
                foreach(ILabel label in page.GetLabels())
                {
                    fields.AddRange(label.GetShapes(true, false));
                }
            }
            return fields;
        }

        public ArrayList GetShapes()
        {
            ArrayList fields = new ArrayList();
            foreach(IPage page in pages)
            {
                fields.AddRange(page.GetShapes());
            }
            return fields;
        }

        /// <summary>
        /// Scans labels in page order and returns the first read-only text field whose Position
        /// equals idx, or null if none matches.
        /// </summary>
        public IShape GetLabelTextField(int idx)
        {
            foreach(ILabel label in this.GetLabels())
            {
                foreach(IShape shp in label.GetShapes(true, false))
                {
                    if(ShapeToolBox.Instance().IsTextField(shp) && 
                        shp.IsReadOnly && 
                        idx == shp.Position)
                    {
                        return shp;
                    }
                }
            }
            return null;
        }

        public ArrayList GetLabelTextFields()
        {
            // first collect the fields of the correct position
            ArrayList fields = new ArrayList();
            foreach(ILabel label in this.GetLabels())
            {
                // The Contains check keeps a shape that two labels both return from appearing
                // twice in the result.
                foreach(IShape shp in label.GetShapes(true, false))
                {
                    if(ShapeToolBox.Instance().IsTextField(shp) && 
                        shp.IsReadOnly &&
                        !fields.Contains(shp))
                    {
                        fields.Add(shp);
                    }
                }
            }
            return fields;
        }

        public ILabel FindLabel(Point pt)
        {
            // Hit-tests only the current page; with no current page the result is null.
            IPage page = this.GetCurrentPage();
            if(null != page)
            {
                foreach(ILabel label in page.GetLabels())
                {
                    // Rectangle is a struct, so Offset shifts this local copy only: bounds
                    // (0,0,100,50) with offset (200,10) become (200,10,100,50), and point (250,30)
                    // hits. The first label in list order that contains the point wins.
                    Rectangle rect = label.GetBoundingRect();
                    rect.Offset(label.Offset);
                    if(rect.Contains(pt))
                        return label;
                }
            }
            return null;
        }

        public IPage FindPage(ILabel label)
        {
            // search the page, which contains the passed label
            foreach(IPage page in this.pages)
            {
                // Returns the first page in list order that holds the label, or null.
                if(page.ContainsLabel(label))
                {
                    return page;
                }
            }
            return null;
        }

        public void MoveLabel(
            ILabel label, 
            IPage srcPage, 
            IPage destPage)
        {
            // move the label between the passed pages
            if(null != label &&
               null != srcPage &&
               null != destPage &&
               srcPage.GetLabels().Contains(label))
            {
                srcPage.RemoveLabel(label, false);
                destPage.AddLabel(label);

                // select the shapes to move
                ArrayList shapes = new ArrayList();
                // Page shapes that belong to the label are collected into a separate list first,
                // so srcPage's shape list is not changed while it is being enumerated.
                ArrayList itemsLabel = label.GetShapes(false, false);
                ArrayList itemsPage = srcPage.GetShapes();
                foreach(IShape shp in itemsPage)
                {
                    if(itemsLabel.Contains(shp))
                    {
                        shapes.Add(shp);
                    }
                }
                // move the selceted shapes between the passed pages
                foreach(IShape shp in shapes)
                {
                    srcPage.GetShapes().Remove(shp);
                    destPage.GetShapes().Add(shp);
                }
                // The current page and the page positions are left unchanged.
                this.FireDocumentChangedEvent();
            }
        }
        #endregion

        #region Page methods
        public void AddPage()
        {
            // The new page gets a clone of the current page's format, or a default PageFormat when
            // there is no current page, and becomes the current page.
            IPage newPage = new Page(this.GetPageFormat());
            this.AddPage(newPage);
        }
        
        public void AddPage(IPage page)
        {
            if(null != page)
            {
                // -1 makes the three-argument overload append.
                this.AddPage(-1, page);
            }
        }

        public void AddPage(int idx, IPage page)
        {
            if(null != page)
            {
                // -1 or an index past the end appends; 0 through Count inserts. With three pages
                // and idx 1, the new page takes position 1 and the old pages 1 and 2 become 2 and
                // 3.
                if((idx > this.pages.Count) || (-1 == idx))
                {
                    this.pages.Add(page);
                    page.SetDocument(this);
                    this.SetPagePositions();
                }
                else
                {
                    this.pages.Insert(idx, page);
                    page.SetDocument(this);
                    this.SetPagePositions();
                }
                // Every added page becomes the current page, followed by one change event.
                this.SetCurrentPage(page);
                this.FireDocumentChangedEvent();
            }
        }

        public void RemoveCurrentPage()
        {
            this.RemovePage(this.GetCurrentPage());
        }

        public void RemovePage(IPage page)
        {
            // Pages not in the list are ignored.
            if(null != page && this.pages.Contains(page))
            {
                int idx = this.pages.IndexOf(page);
                this.pages.Remove(page);
                this.SetPagePositions();
                // Selects the page before the removed one: removing index 2 of four selects index
                // 1; removing index 0 selects the page that moved into slot 0; removing the only
                // page leaves no current page.
                --idx;
                if(idx < 0) 
                    idx = 0;
                this.SetCurrentPage(idx);
                this.FireDocumentChangedEvent();
            }
        }

        public void RemovePages()
        {
            // Always removes the first page, so each iteration fires its own page-change and
            // document-change events; at the end there is no current page.
            while(this.pages.Count > 0)
            {
                this.RemovePage((IPage)this.pages[0]);
            }
        }

        public void DeleteEmptyPages()
        {
            bool needFireEvent = false;
            // RemovePage also fires a change event for each removed page; the extra event after
            // the loop fires once more if anything was removed.
            for(int i = 0; i < this.pages.Count; i++)
            {
                IPage p = (IPage)this.pages[i];
                if((p.GetShapes().Count == 0) &&
                    ((p.GetLabels().Count == 0)))
                {
                    this.RemovePage(p);
                    needFireEvent = true;
                    // Removal shifts the next page into slot i, so i is stepped back to test that
                    // slot again.
                    --i;
                }
            }

            if(needFireEvent)
                this.FireDocumentChangedEvent();
        }
        
        public bool IsLastPage(IPage page)
        {
            // True only when the argument is the very same object as the last element; a null page
            // gives false.
            if(null != page && page == (IPage)pages[this.pages.Count-1])
            {
                return true;
            }
            return false;
        }

        public void FirstPage()
        {
            IPage page = this.GetFirstPage();
            // Does nothing on an empty document.
            if(null != page)
            {
                this.SetCurrentPage(page);
            }
        }

        public IPage GetFirstPage()
        {
            if(null != this.pages && this.pages.Count > 0)
            {
                return (IPage) this.pages[0];
            }
            return null;
        }

        public void NextPage()
        {
            IPage page = this.GetCurrentPage();
            if(null != page)
            {
                // At the last page idx becomes Count and nothing changes; if the current page is
                // not in the list, IndexOf gives -1, idx becomes 0 and the first page is selected.
                int idx = this.pages.IndexOf(page);
                idx++;
                if(idx > -1 && idx < this.pages.Count)
                {
                    this.SetCurrentPage((IPage)pages[idx]);
                }
            }
        }

        public void PrevPage()
        {
            IPage page = this.GetCurrentPage();
            if(null != page)
            {
                // At the first page idx becomes -1 and nothing changes; a current page not in the
                // list gives -2, also no change.
                int idx = this.pages.IndexOf(page);
                idx--;
                if(idx > -1 && idx < this.pages.Count)
                {
                    this.SetCurrentPage((IPage)pages[idx]);
                }
            }
        }

        public void LastPage()
        {
            // On an empty document this sets the current page to null and still notifies
            // page-change handlers.
            this.SetCurrentPage(this.GetLastPage());
        }

        public IPage GetLastPage()
        {
            if(null != this.pages && this.pages.Count > 0) 
            {
                return (IPage) this.pages[this.pages.Count-1];
            }
            return null;
        }

        public IPage GetCurrentPage()
        {
            return curPage;    
        }
 
        public int GetCurrentPagePos()
        {
            // Returns 0 both for the first page and when there is no current page, so the two
            // cases look alike to callers.
            if(pages.Contains(this.curPage))
            {
                return this.pages.IndexOf(this.curPage);
            }
            return 0;
        }

        public int GetPageCount() 
        { 
            return this.pages.Count;
        }

        public ArrayList GetPages() 
        { 
            // Returns the live list; changes made through it skip SetPagePositions and raise no
            // events.
            return this.pages;
        }

        public IPage GetPage(int idx) 
        {
            // Out-of-range indexes give null instead of throwing.
            if(idx > -1 && idx < this.pages.Count)
            {
                return (IPage)this.pages[idx];
            }
            return null;
        }

        public void SetCurrentPage(IPage page) 
        { 
            // Does not check that the page belongs to this document.
            this.curPage = page;
            if(null != this.onPageChanged)
                this.onPageChanged();
        }

        public void SetCurrentPage(int idx) 
        {
            IPage page = this.GetPage(idx);
            this.SetCurrentPage(page);
        }

        private IPageFormat GetPageFormat()
        {
            IPage page = this.GetCurrentPage();
            if(null != page)
            {
                // Cloned so the new page does not share a format object with the current page.
                return (IPageFormat)page.GetPageFormat().Clone();
            }
            return new PageFormat();
        }

        /// <summary>
        /// Initializes all document page positions with the right values.
        /// </summary>
        private void SetPagePositions()
        {
            for(int i = 0; i < this.pages.Count; i++)
            {                    
                ((IPage)this.pages[i]).PagePosition = i;
            }
        }
        #endregion

        #region Settings handling
        public void FireDocumentChangedEvent()
        {
            Document.onDocumentChanged.FireEvent();
        }

        /// <summary>
        /// Hashtable rejects a null key with ArgumentNullException.
        /// </summary>
        public void SetDocumentSetting(string key, object value)
        {
            if(this.docSettings.ContainsKey(key))
            {
                this.docSettings[key] = value;
            }
            else
            {
                this.docSettings.Add(key, value);
            }
        }

        public object GetDocumentSetting(string key)
        {
            // Returns null both for a missing key and for a key stored with a null value.
            if(this.docSettings.ContainsKey(key) && null != this.docSettings[key])
            {
                return this.docSettings[key];
            }
            return null;
        }
        #endregion

        #region Common routines
        /// <summary>
        /// Rearranges al textfield positions.
        /// </summary>
        public void RearrangePositions()
        {
            // Renumbers from 0 in GetLabelTextFields order, so positions 3, 7 and 9 become 0, 1
            // and 2 and GetLabelTextField can reach each one by index.
            int theCnt = 0;
            foreach(IShape shp in this.GetLabelTextFields())
            {
                shp.Position = theCnt;
                theCnt++;
            }
        }

        public void Dump()
        {
            Logger.Instance().Log(Logger.Severity.Debug, "");
            Logger.Instance().Log(Logger.Severity.Debug, "------Document----");
            // The document, its layer manager and then every page write their state to the log at
            // Debug level.
            Logger.Instance().Log(Logger.Severity.Debug, string.Format("document: {0}, hashCode: {1}", this, this.GetHashCode()));
            this.layerMgr.Dump();
            foreach(IPage page in this.pages)
            {
                page.Dump();
            }
            Logger.Instance().Log(Logger.Severity.Debug, "------------------");
            Logger.Instance().Log(Logger.Severity.Debug, "");
        }

        public void Insert()
        {
            // CreateDocument installs a fresh document and then SetDocument replaces it with this
            // one; the fresh document is discarded.
            DocumentManager.Instance().CreateDocument();
            DocumentManager.Instance().SetDocument(this);
        }

        public void Remove()
        {
            // Clears whichever document the manager holds, whether or not it is this one.
            DocumentManager.Instance().ClearDocument();
        }
        #endregion

        #region ICloneable Members
        public object Clone()
        {
            Document theClone = new Document();
            // Only the Hashtable reference is copied, so the clone and the original share one
            // settings table and changes in either show in both.
            theClone.docSettings = this.docSettings;
            theClone.layerMgr = this.layerMgr.Clone();
            // The clone goes on from this document's next key, leaving this document unchanged.
            theClone.keyIndex = this.keyIndex;
            theClone.IsDirty = this.IsDirty;
            theClone.lineColor = this.lineColor;
            theClone.lineStyle = this.lineStyle;
            theClone.lineWidth = this.lineWidth;

            foreach(IPage page in this.pages)
            {
                // AddPage attaches each cloned page to the clone, renumbers the pages, makes the
                // latest one current and fires the shared change event once per page, so the clone
                // ends with its last page current.
                theClone.AddPage((IPage)page.Clone());
            }
            return theClone;
        }
        #endregion

        #region ISerializable Members
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These entry names must match the ones the deserializing constructor reads.
            info.AddValue("docSettings", this.docSettings);
            info.AddValue("layerMgr", this.layerMgr);
            info.AddValue("pages", this.pages);
            info.AddValue("keyIndex", this.keyIndex);
            info.AddValue("isDirty", this.isDirty);
            info.AddValue("lineColor", this.lineColor);
            info.AddValue("lineStyle", this.lineStyle);
            info.AddValue("lineWidth", this.lineWidth);
        }

        /// <summary>
        /// Each entry is read in its own try so a missing one resets only that field; the current
        /// page is not stored, and LoadDocument's call to Init selects the first page afterwards.
        /// </summary>
        public Document(SerializationInfo info, StreamingContext context)
        {
            try { 
                this.docSettings = info.GetValue("docSettings", typeof(Hashtable)) as Hashtable; 
            }
            catch {
                this.docSettings = new Hashtable();
                Logger.Instance().Log(Logger.Severity.Warning, string.Format("Document: docSettings not found, initialising with empty Hashtable()"));
            }

            try { 
                this.layerMgr = info.GetValue("layerMgr", typeof(ILayerManager)) as ILayerManager; 
            }
            catch { 
                this.layerMgr = new LayerManager();
                Logger.Instance().Log(Logger.Severity.Warning, string.Format("Document: layerMgr not found, initialising with new LayerManager"));
            }

            try { 
                this.pages = info.GetValue("pages", typeof(ArrayList)) as ArrayList; 
            }
            catch { 
                this.pages = new ArrayList();
                Logger.Instance().Log(Logger.Severity.Warning, string.Format("Document: pages not found, initialising with empty ArrayList"));
            }

            try { 
                this.keyIndex = info.GetInt32("keyIndex"); 
            }
            catch { 
                this.keyIndex = 0;
                Logger.Instance().Log(Logger.Severity.Warning, string.Format("Document: keyIndex not found, initialising with 0"));
            }

            try { 
                this.isDirty = info.GetBoolean("isDirty"); 
            }
            catch { 
                this.isDirty = false; 
                Logger.Instance().Log(Logger.Severity.Warning, string.Format("Document: isDirty not found, initialising with false"));
            }

            try { 
                this.lineColor = (Color)info.GetValue("lineColor", typeof(Color)); 
            }
            catch { 
                this.lineColor = Color.Black; 
                Logger.Instance().Log(Logger.Severity.Warning, string.Format("Document: lineColor not found, initialising with Color.Black"));
            }

            try { 
                this.lineStyle = (DashStyle)info.GetValue("lineStyle", typeof(DashStyle)); 
            }
            catch { 
                this.lineStyle = DashStyle.Solid; 
                Logger.Instance().Log(Logger.Severity.Warning, string.Format("Document: lineStyle not found, initialising with DashStyle.Solid"));
            }

            try { 
                this.lineWidth = info.GetInt32("lineWidth"); 
            }
            catch { 
                // A missing width falls back to 1, while a new document starts with 2.
                this.lineWidth = 1; 
                Logger.Instance().Log(Logger.Severity.Warning, string.Format("Document: lineWidth not found, initialising with 1"));
            }
        }
        #endregion
    }
}
