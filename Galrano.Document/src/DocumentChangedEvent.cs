/*
 * Wraps a parameterless DocumentChange multicast event so it can be raised and subscribed through
 * methods; Document holds one static instance and DocumentManager its own.
 */
using Galrano.Interfaces;

namespace Galrano.Document
{
    public class DocumentChangedEvent
    {
        #region Variables Declaration
        event DocumentChange onDocumentChanged;
        #endregion

        public void FireEvent()
        {
            // With no subscribers the event field is null, so it is checked before invoking.
            if(null != onDocumentChanged)
                onDocumentChanged();
        }

        public void RegisterEventHandler(DocumentChange handler)
        {
            this.onDocumentChanged += handler;
        }

        public void UnRegisterEventHandler(DocumentChange handler)
        {
            this.onDocumentChanged -= handler;
        }
    }
}
