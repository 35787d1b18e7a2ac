/*
 * Holds one LayerChange event; FireEvent calls every handler added through RegisterEventHandler
 * and does nothing when none has been added.
 */
using Galrano.Interfaces;

namespace Galrano.UI_Utils
{
	public class LayerChangedEvent
	{
		event LayerChange OnLayerChanged;

		public void FireEvent()
		{
			if (OnLayerChanged != null)
			{
				OnLayerChanged();
			}
		}

		public void RegisterEventHandler(LayerChange handler)
		{
			OnLayerChanged += handler;
		}

		public LayerChangedEvent()
		{
		}
	}
}
