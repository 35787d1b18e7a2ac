/*
 * Lazily created singleton that owns the one open document, a file manager and the
 * DocumentToolBox. Its OnDocumentChanged subscribes to the static event shared by every Document
 * and relays each notification to handlers registered on its own DocumentChangedEvent, so
 * listeners need only this manager. CreateDocument and LoadDocument build or read a document and
 * install it through SetDocument, which renews the subscription; ClearDocument empties the pages
 * and drops both the document and the subscription.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Galrano.Interfaces;
using Galrano.Utils;

namespace Galrano.Document
{
    public sealed class DocumentManager : IDocumentManager
    {
        #region Variables Declaration
        /// <summary>
        /// Implements the singleton instance
        /// </summary>
        private static IDocumentManager theInstance = null;

        private DocumentChangedEvent documentChangedEvent = new DocumentChangedEvent();

        private IDocument doc = null;

        private IDocumentToolBox documentTools = null;

        private IFileManager fileMgr = new FileManager();
        #endregion

        #region Method Declaration
        /// <summary>
        /// Constructor
        /// </summary>
        private DocumentManager()
        {
            this.documentTools = DocumentToolBox.Instance();
        }

        /// <summary>
        /// Built on the first call; every later call returns the same object.
        /// </summary>
        public static IDocumentManager Instance()
        {
            if(null == DocumentManager.theInstance)
            {
                DocumentManager.theInstance = new DocumentManager();
            }
            return DocumentManager.theInstance;
        }

        public IDocument GetDocument()
        {
            return doc;
        }

        public void CreateDocument()
        {
            IDocument doc = new Document();
            // Init does nothing yet because the new document has no pages.
            doc.Init();
            doc.InitLayers();
            doc.LineColor = Color.Black;
            doc.LineStyle = DashStyle.Solid;
            doc.LineWidth = 2;
            // Installed before the first page is added, so that page's change event is relayed to
            // this manager's handlers; the page uses a default PageFormat because there is no
            // current page yet.
            this.SetDocument(doc);
            doc.AddPage();
            // Cleared last so the document starts out unmodified.
            doc.IsDirty = false;
        }

        public IPageFormat CreatePageFormat()
        {
            return new PageFormat();
        }

        public IDocumentToolBox GetDocumentTools()
        {
            return this.documentTools;
        }

        public IDocumentAccessor GetDocumentAccessor(IShape shape)
        {
            return documentTools.GetDocumentAccessor(shape);
        }

        public ILayerManager GetLayerManager()
        {
            if(null != doc)
            {
                return doc.GetLayerManager();
            }
            return null;
        }

        public bool SaveDocument(string file)
        {
            // Both settings are written into the document before saving, so they travel inside the
            // file.
            this.doc.SetDocumentSetting(Defines.version, DateTime.Now.ToShortDateString());
            this.doc.SetDocumentSetting(Defines.swVersionLT, "V2.1");            
            if (this.fileMgr.SaveFile(file, this.doc))
            {
                // The dirty flag is cleared only when SaveFile reports success.
                doc.IsDirty = false;
                return true;
            }
            return false;
        }

        public bool LoadDocument(string file)
        {
            object obj = this.fileMgr.LoadFile(file);
            if(null != obj)
            {
                // The direct cast throws if the file holds some other serialized type; the open
                // document is only cleared once the file has given a document.
                IDocument doc = (Document)obj;
                ClearDocument();
                // Init selects the first loaded page, and InitLayers adds its ten layers to the
                // loaded layer manager.
                doc.Init();
                doc.InitLayers();
                SetDocument(doc);
                doc.IsDirty = false;
                return true;
            }
            return false;
        }

        public void ClearDocument()
        {
            if(null != doc)
            {
                // Pages are removed while still subscribed, so handlers hear those removals before
                // the subscription is dropped.
                doc.RemovePages();
                doc = null;
                // Unregistering works because a new delegate on the same instance and method
                // compares equal to the one registered; SetDocument keeps a single registration.
                Document.onDocumentChanged.UnRegisterEventHandler(
                    new DocumentChange(OnDocumentChanged));
            }
        }

        public void SetDocument(IDocument doc)
        {
            // A null argument is ignored and the previous document stays open.
            if(null != doc)
            {
                this.doc = doc;
                // Removing before adding keeps exactly one subscription when SetDocument is called
                // repeatedly.
                Document.onDocumentChanged.UnRegisterEventHandler(
                    new DocumentChange(OnDocumentChanged));
                Document.onDocumentChanged.RegisterEventHandler(
                    new DocumentChange(OnDocumentChanged));
                this.FireDocumentChangedEvent();
            }
        }

        public void SetDirty(bool isDirty)
        {
            if(null != doc)
            {
                this.doc.IsDirty = isDirty;
            }
        }

        /// <summary>
        /// Handlers added here stay for the manager's lifetime; no matching unregister exists.
        /// </summary>
        public void RegisterEventHandler(DocumentChange handler)
        {
            this.documentChangedEvent.RegisterEventHandler(handler);
        }
  
        private void FireDocumentChangedEvent()
        {
            if(null != this.documentChangedEvent)
                this.documentChangedEvent.FireEvent();
        }

        /// <summary>
        /// Relays the shared Document event to this manager's own subscribers.
        /// </summary>
        private void OnDocumentChanged()
        {
            this.FireDocumentChangedEvent();
        }
        #endregion
    }
}
