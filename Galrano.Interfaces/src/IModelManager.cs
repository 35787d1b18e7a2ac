/*
 * Contract for the model lifecycle: create, load or save through a path with a bool result, clear,
 * and replace through SetModel. It also hands out tool boxes and fires ModelChange events with
 * IEventArguments.
 */
namespace Galrano.Interfaces
{
	public interface IModelManager
    {
        int CreateKey();
		void CreateModel();
		void ClearModel();
		IModel GetModel();
		IPageFormat CreatePageFormat();
		void SetModel(IModel model);
		bool SaveModel(string file);
		bool LoadModel(string file);
		IModelToolBox GetModelTools();
		IShapeToolBox GetShapeTools();
		IAppTextRes GetAppTextRessources();
        void RegisterEventHandler(ModelChange handler);
        void FireModelChangedEvent(IEventArguments eventArgs);
	}
}
