using System;
using System.Collections;
using Galrano.Interfaces;
using System.Runtime.Serialization;

namespace Galrano.Utils
{
	/// <summary>
	/// represents the schema structure
	/// </summary>
	[Serializable]
	public class LayerManager : ILayerManager, ISerializable
	{
		#region declarations
		private ArrayList layers = new ArrayList();
		/// <summary>
		/// Keys are the objects' hash codes, so two objects with the same hash code share one
		/// entry.
		/// </summary>
		private SortedList objects = new SortedList();
		/// <summary>
		/// Holds the layer links of removed objects so that undo or redo can restore them.
		/// </summary>
		private SortedList savedObjects = new SortedList();
		#endregion

		#region constructors
		/// <summary>
		/// default constructor
		/// </summary>
		public LayerManager(){}
		#endregion
		
		#region public methods
		/// <summary>
		/// adds an layer to the manager
		/// </summary>
		public void AddLayer(ILayer layer)
		{
			if (layer != null && layer != null)
			{
				// first check that no other layer with the same id already exists
				if (!ContainsLayer(layer.Id))
				{
					// Layers with an id already present are ignored without notice.
					layers.Add(layer);
					// do not FireLayerManagerChangedEvent()
				}
			}
		} 
		
		/// <summary>
        /// Adds an object to the first active layer (TlPropertyManager uses this).
        /// If there is no active layer adds it to the default layer
		/// </summary>
		public void AddObjectToCurrentLayer(object theObject)
		{
			// get first active layer and add the object to this layer
			ILayer layer = GetFirstActiveLayer();
			if (layer != null)
			{
                // When no layer is active the object goes to the first layer; with no layers at
                // all it is dropped.
                AddObject(layer, theObject);
			}
			else
			{
				// add it to the first layer
                if (layers.Count > 0)
                {
                    AddObject((ILayer)layers[0], theObject);
                }
			}
		}

        /// <summary>
        /// AddObject must not return bool, because it is also used by generic objects like string! 
		/// Use ContainsLayerObject for setting selectable in TlSchDraw
        /// </summary>
        public void AddObject(ILayer layer, object theObject)
        {
            // The layer must already belong to this manager, which is checked by id, not by
            // reference.
            if (layer != null && ContainsLayer(layer.Id) && theObject != null)
            {
                // get object's hashCode
                int key = theObject.GetHashCode();
                // add object to list or change it's layer
                if (!objects.ContainsKey(key))
                {
                    ObjectToLayer objectToLayer = new ObjectToLayer(layer, theObject);
                    objects.Add(key, objectToLayer);
                    FireLayerManagerChangedEvent();
                }
                else
                {
                    ObjectToLayer objectToLayer = (ObjectToLayer)objects[key];
                    // The layer is compared by reference, so a different instance with the same id
                    // still counts as a change.
                    if (objectToLayer.GetLayer() != layer)
                    {
                        // set new layer
                        objectToLayer.SetLayer(layer);
                        FireLayerManagerChangedEvent();
                    }
                }
            }
        }
		
		/// <summary>
		/// adds a saved object
		/// </summary>
		public void AddObject(int hashCode, object theObject)
		{
			if (!objects.ContainsKey(hashCode))
			{
				// Stores the value as given without a type check, and later code casts every value
				// to ObjectToLayer.
				objects.Add(hashCode, theObject);
                // do not fire event here
			}
		}

        /// <summary>
        /// takes a list of objects
        /// </summary>
        public void AddObjects(ILayer layer, ArrayList theObjects)
        {
            foreach (object obj in theObjects)
            {
                AddObject(layer, obj);
            }
        }

		/// <summary>
		/// removes an object from the list
		/// </summary>
		public void RemoveObject(object theObject)
		{
			if (theObject != null)
			{
				// get object's hashCode
				int key = theObject.GetHashCode();
				// remove it from the list
				if (objects.Contains(key))
				{
					// The layer link is saved before the entry is removed, because SaveObject
					// reads it from objects.
					SaveObject(theObject);
					objects.Remove(key);
                    // do not fire event here          
				}
			}
		}
		
		/// <summary>
		/// saves the ILayer of a given object
		/// </summary>
		private void SaveObject(object theObject)
		{
			// get object's hashCode
			int key = theObject.GetHashCode();
			// copy Layer info into savedObjects list
			ObjectToLayer objectToLayer = (ObjectToLayer)objects[key];
			if (!savedObjects.ContainsKey(key))
			{
				// An entry saved earlier for the same key is kept, not replaced.
				savedObjects.Add(key, objectToLayer);
			}
		}
		
		/// <summary>
		/// removes an object by its hash code
		/// </summary>
		private void RemoveSavedObject(int hashCode)
		{ 
			if (savedObjects.ContainsKey(hashCode))
			{
				savedObjects.Remove(hashCode);
			}
		}
		
		/// <summary>
		/// restores all layer informations for a list of objects
		/// is called if the object returns after undo/redo
		/// </summary>
		public void RestoreLayerInfos(ArrayList theObjects)
		{
			// first the object arrives
			if (theObjects != null) 
			{
				int key;
				foreach(object obj in theObjects)
				{
					// get objects hash code
					key = obj.GetHashCode();
					// restore the layer info if object has been saved but no layer has been assigned up to now
					if (savedObjects.Contains(key) && !objects.Contains(key))
					{
						// Passes the saved ObjectToLayer itself, so the restored entry keeps its
						// old layer.
						AddObject(key, (ObjectToLayer)savedObjects[key]);
						RemoveSavedObject(key);
					}
				}
			}
		}
		
		/// <summary>
		/// returns all layers in the mananger
		/// </summary>
		public ArrayList GetLayers()
		{
			// Returns the live list, so callers can change it without ContainsLayer's duplicate
			// check.
			return layers;
		}
		
		/// <summary>
		/// checks if layer is contained 
		/// </summary>
		private bool ContainsLayer(string layerID)
		{
			foreach(ILayer layer in layers)
			{
				if (layerID == layer.Id)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// returns true if one of the contained objects are on this layer
		/// </summary>
		public bool ContainsLayerObject(ILayer layer)
		{
			foreach(ObjectToLayer obj in objects.Values)
			{
				if (layer == obj.GetLayer())
				{
					return true;
				}
			}
			return false;
		}		
		
		/// <summary>
		/// returns a list of all objects
		/// </summary>
		public SortedList GetObjects()
		{
			return objects;
		}
		
		/// <summary>
		/// returns the associated layer
		/// </summary>
		public ILayer GetLayer(object theObject)
		{
			// check if an object has been placed
			if (theObject == null)
			{
				return null;
			}
			
			// get objects hash code
			int key = theObject.GetHashCode();
			if (objects.Contains(key))
			{
				return ((ObjectToLayer)objects[key]).GetLayer();
			}
			return null;
		}
		
		/// <summary>
		/// returns the first active layer
		/// </summary>
		private ILayer GetFirstActiveLayer()
		{
			foreach(ILayer layer in layers)
			{
                // Bug 860: Do not draw on background layer
                if (layer.IsActive && "layer_10" != layer.Id)
				{
					return layer;
				}
			}
			return null;
		}

     /// <summary>
     /// returns the first layer which maches the layer id
     /// </summary>
     public ILayer GetLayerFromId(string layerID)
     {
         foreach (ILayer layer in layers)
         {
             if (layer.Id == layerID)
             {
                 return layer;
             }
         }
         return null;
     }

    /// <summary>
    /// clears all saved objects
    /// </summary>
    public void ClearSavedObjects()
    {
        savedObjects.Clear();
    }
    
    /// <summary>
    /// returns the current number of objects
    /// </summary>
    public int GetObjectCount()
    {
        return objects.Count;
    }
    
    /// <summary>
    /// returns the current number of saved objects
    /// </summary>
    public int GetSavedObjectCount()
    {
        return savedObjects.Count;
    }
    #endregion
		
		#region events
		public event LayerManagerChange OnLayerManagerChanged;

		/// <summary>
		/// registers an event handler
		/// </summary>
		public void RegisterEventHandler(LayerManagerChange handler)
		{
			OnLayerManagerChanged += new LayerManagerChange(handler);
		}
		
		/// <summary>
		/// fires the event LayerManagerChanged
		/// </summary>
		private void FireLayerManagerChangedEvent()
		{
			if (OnLayerManagerChanged != null)
			{
				OnLayerManagerChanged();
			}
		}
		#endregion
		
		#region ISpecialTextures Members
		/// <summary>
		/// deletes all invalid objects from the object list
		/// </summary>
        public void Clean(ArrayList allObjects)
		{
			SortedList invalidObjects = new SortedList();
			// get objects, which not exist any more on the drawing area
			SortedList existingObjects = new SortedList();
			int key;
			foreach(object obj in allObjects)
			{
				key = obj.GetHashCode();
				if (!existingObjects.ContainsKey(key))
				{
					existingObjects.Add(key, GetLayer(obj));
				}
			}
			
			// Invalid keys are gathered first and removed afterwards, because objects cannot
			// change while its keys are being enumerated.
			foreach(object obj in objects.Keys)
			{
				ObjectToLayer objectToLayer = (ObjectToLayer)objects[obj];
				if (!existingObjects.ContainsKey(obj))
				{
				    invalidObjects.Add(obj,objectToLayer);
				}
			}

			// remove all invalid objects
			while (invalidObjects.Count > 0) 
			{
				// Entries are removed from index 0 until invalidObjects is empty; each entry's
				// layer and object are logged.
				objects.Remove(invalidObjects.GetKey(0));
				ObjectToLayer oto = (ObjectToLayer) invalidObjects.GetByIndex(0);
				Logger.Instance().Log(Logger.Severity.Info, string.Format("LayerMgr delete object: (key: {0}) {1} {2}", 
					invalidObjects.GetKey(0), oto.GetLayer().Id.ToString(), oto.GetObject().ToString()));
        		invalidObjects.RemoveAt(0);
			}
		}
		#endregion
		
		#region ICloneable Members

		public ILayerManager Clone()
		{
			LayerManager theClone = new LayerManager();
			// The layer list is shared with the clone, while objects and savedObjects are shallow
			// copies.
			theClone.layers = layers;
			theClone.objects = new SortedList(objects);
			theClone.savedObjects = new SortedList(savedObjects);
			return theClone;
		}

 
		#endregion
		
        #region ISerializable Members
        /// <summary>
        /// serialisation 
        /// </summary>
        public void GetObjectData(SerializationInfo info,StreamingContext context)
        {
            // Saved objects are not written, so undo information is lost across serialisation.
            info.AddValue("layers", layers);
            info.AddValue("objects", objects);
        }

        /// <summary>
        /// deserialisation and error handling
        /// </summary>
        public LayerManager(SerializationInfo info, StreamingContext context)
        {
            try
            {
                // If the stored value is not an ArrayList, the cast yields null instead of the
                // empty list.
                layers = info.GetValue("layers", typeof(ArrayList)) as ArrayList;
            }
            catch
            {
                layers = new ArrayList();
                Logger.Instance().Log(Logger.Severity.Warning, string.Format("LayerManager: layers not found, initialising with empty list"));
            }
			
            try
            {
                objects = info.GetValue("objects", typeof(SortedList)) as SortedList;
            }
            catch
            {
                objects = new SortedList();
                Logger.Instance().Log(Logger.Severity.Warning, string.Format("LayerManager: objects not found, initialising with empty list"));
            }
        }
        #endregion
        
        #region debug
        public void Dump()
        {
            Logger.Instance().Log(Logger.Severity.Debug, "------LayerManager----");
            Logger.Instance().Log(Logger.Severity.Debug, "objects");            
            foreach (ObjectToLayer obj in objects.Values)
            {
                Logger.Instance().Log(Logger.Severity.Debug, string.Format("object: {0}, hashCode: {1}", obj.GetObject(), obj.GetObject().GetHashCode().ToString()));
            }
            
            Logger.Instance().Log(Logger.Severity.Debug, "savedObjects");            
            foreach (ObjectToLayer obj in savedObjects.Values)
            {
                Logger.Instance().Log(Logger.Severity.Debug, string.Format("savedObject: {0}, hashCode: {1}", obj.GetObject(), obj.GetObject().GetHashCode().ToString()));
            }
        }
		#endregion
	}
}
