/*
 * Contract for a model holding one business unit, a layer manager, a text table, a dirty flag,
 * keyed settings and an int key generator.
 */
namespace Galrano.Interfaces
{
	using System.Collections;

	public interface IModel
	{
		bool IsDirty { get; set; }
		void InitLayers();
		ILayerManager GetLayerManager();
		IBusinessUnit GetBusinessUnit();
		IAppTextRes GetAppTextRessources();
        void SetAppTextRessources(IAppTextRes table);
        int CreateKey();
        void SetModelSetting(string key, object value);
        object GetModelSetting(string key);
        ArrayList GetAllObjects();
	} 
}
