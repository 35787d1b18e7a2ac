/*
 * Contract for assigning objects to layers. Objects are added to a given layer or to the current
 * one, looked up by object or by id, and removed. Saved layer information is restored, counted and
 * cleared.
 */
namespace Galrano.Interfaces
{
	using System.Collections;

	public interface ILayerManager
	{
		void AddLayer(ILayer layer);
		void AddObject(ILayer layer, object theObject);
		void AddObjects(ILayer layer, ArrayList theObjects);
		void AddObjectToCurrentLayer(object theObject);
		void RemoveObject(object theObject);
		void RestoreLayerInfos(ArrayList theObjects);
		ArrayList GetLayers();
		SortedList GetObjects();
		bool ContainsLayerObject(ILayer layer);
		ILayer GetLayer(object theObject);
		ILayer GetLayerFromId(string layerID);
		void ClearSavedObjects();
		int GetObjectCount();
		int GetSavedObjectCount();
		void Clean(ArrayList allObjects);
		/// <summary>
		/// Clone returns ILayerManager, not object, so no cast is needed.
		/// </summary>
		ILayerManager Clone();
		/// <summary>
		/// Listeners receive a parameterless LayerManagerChange callback.
		/// </summary>
		void RegisterEventHandler(LayerManagerChange handler);
		void Dump();
	}
}
