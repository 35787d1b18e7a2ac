/*
 * Contract for copying one model object and pasting it onto a target; each CanPaste method tests
 * the target for one object kind.
 */
namespace Galrano.Interfaces 
{
    public interface ICopyPasteCtrlTree
    {
        void Copy(IModelObject obj);
        bool Paste(IModelObject targetObject);
        bool CanPasteBusinessUnit(IModelObject targetObject);
        bool CanPasteProductLine(IModelObject targetObject);
        bool CanPasteProduct(IModelObject targetObject);
        bool CanPasteLabel(IModelObject targetObject);
    }
}
