/*
 * Parameterless callback that an IEventFilter accepts through its RegisterEventHandler method.
 */
namespace Galrano.Interfaces
{
    public delegate void EventFilterHandler();
}
