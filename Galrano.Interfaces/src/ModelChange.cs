/*
 * Model change callback with an untyped argument, accepted by IModelManager.RegisterEventHandler.
 */
namespace Galrano.Interfaces
{
    public delegate void ModelChange(object eventArgs);
}
