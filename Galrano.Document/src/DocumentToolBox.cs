/*
 * Lazily created singleton that hands out one shared DocumentAccessor and retargets it on every
 * request.
 */
using Galrano.Interfaces;

namespace Galrano.Document
{
    /// <summary>
    /// This class provides all necessary document interfaces
    /// </summary>
    public sealed class DocumentToolBox : IDocumentToolBox
    {
        #region Variables Declaration
        /// <summary>
        /// Implements the singleton instance
        /// </summary>
        static DocumentToolBox theInstance = null;
        #endregion

        /// <summary>
        /// Only one accessor exists, so each GetDocumentAccessor call changes the target of
        /// accessors callers already hold.
        /// </summary>
        DocumentAccessor documentAccessor = new DocumentAccessor();

        /// <summary>
        /// Constructor
        /// </summary>
        private DocumentToolBox()
        {
        }

        public static DocumentToolBox Instance()
        {
            if(null == DocumentToolBox.theInstance)
            {
                DocumentToolBox.theInstance = new DocumentToolBox();
            }
            return theInstance;
        }

        public IDocumentAccessor GetDocumentAccessor(
            object targetObj )
        {
            // Any object is accepted; lookups on it fail quietly if it lacks the named properties.
            this.documentAccessor.SetTargetObject(targetObj);
            return documentAccessor;
        }
    }
}
