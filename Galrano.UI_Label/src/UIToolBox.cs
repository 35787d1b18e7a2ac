/*
 * Acts as a single shared access point through which UI code reaches the model, document, file and
 * event managers. Callers inject each manager with its setter, and most other methods forward to
 * the injected manager. SetDocumentManager must run before SetEventManager, and the model-related
 * getters need SetModelManager first.
 */
using Galrano.Interfaces;
using Galrano.GraphicTools;

namespace Galrano.UI_Label
{
   /// <summary>
   /// the UIToolBox is the entry point for the user interface
   /// it has to know the other layers 
   /// it is also the UI entry point that distributes events to other classes
   /// </summary>
   public sealed class UIToolBox
   {
      private IModelManager modelManager=null;
      private IDocumentManager documentManager=null;      
      private IFileManager fileManager=null;      
      private IEventManager eventMgr=null;
      /// <summary>
      /// Created lazily by Instance and then shared by all callers.
      /// </summary>
      private static UIToolBox theInstance=null;


      /// <summary>
      /// Private so that Instance is the only way to obtain an object.
      /// </summary>
      private UIToolBox()
      {       
      }          

      public static UIToolBox Instance()
      {
         // Only the first call constructs; later calls return the same object, so managers set by
         // one caller are visible to all.
         if (theInstance==null)          
            theInstance=new UIToolBox();
         return theInstance;
      }

      public void LanguageChanged()
      {
      }

      public void SetFileManager(IFileManager fileManager)
      {
         this.fileManager=fileManager;
      }

      public IFileManager GetFileManager()
      {
         return fileManager;
      }

      public IAppTextRes GetAppTextRes()
      {
         // Reaches the text resources through the current model, so a model manager must already
         // be set.
         return modelManager.GetModel().GetAppTextRessources();
      }

      public void SetModelManager(IModelManager modelManager)
      {
         this.modelManager=modelManager;
      }

      public IModelManager GetModelManager()
      {
         return modelManager;
      }

      public void SetDocumentManager(IDocumentManager documentManager)
      {
         this.documentManager=documentManager;
      }

      public IDocumentManager GetDocumentManager()
      {
         return documentManager;
      }

      public IDocument GetDocument()
      {
         return documentManager.GetDocument();
      }

      public bool LoadDocument(string file)
      {
         return documentManager.LoadDocument(file);
      }

      public bool LoadModel(string file)
      {
         return modelManager.LoadModel(file);
      }

      public IModel GetModel()
      {
         return modelManager.GetModel();
      }

      public IModelToolBox GetModelTools()
      {
         return modelManager.GetModelTools();
      }

      public IShapeToolBox GetShapeTools()
      {
         return modelManager.GetShapeTools();
      }       

      public void SetEventManager(IEventManager eventMgr)
      {
         this.eventMgr=eventMgr;         
         // Passing null only clears the reference. Each non-null call creates and registers one
         // more filter.
         if (eventMgr!=null)
         {
            // The filter receives document-change notifications from the document manager and is
            // attached to the event manager under the document-change key.
            IEventFilter filter=new UI_Utils.DocumentFilter();
            // make the filter listen to changes of the document
            documentManager.RegisterEventHandler(new DocumentChange(filter.OnEventFired));
            // register the filter for all events of documentchange
            eventMgr.AddEventFilter(Defines.documentChangeFilter, filter);
         }
      }

      public IEventManager GetEventManager()
      {
         return eventMgr;
      }

      public void FireEvents()
      {
         // Does nothing until an event manager has been set.
         if (eventMgr!=null)
            eventMgr.FireEvents();
      }
   }
}
