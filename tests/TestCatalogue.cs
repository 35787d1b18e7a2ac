using System.Collections;
using System.Drawing;
using Galrano.Interfaces;
using Galrano.Model;
using Galrano.Utils;

namespace Galrano.Tests
{
	/// <summary>
	/// Writes a catalogue with the model's own API, texts in German and English: a business unit
	/// with one product line of products, each with one label of a cutting edge (layer_1) and a
	/// text field (layer_3); the catalogue asks for the product name on inserted labels. A given
	/// icon becomes the logo of the business unit and the picture of the first product.
	/// </summary>
	public static class TestCatalogue
	{
		/// <summary>
		/// A text in both languages; returns its key.
		/// </summary>
		public static string Text(IAppTextRes texts, string deutsch, string english)
		{
			texts.InitLanguage("deutsch");
			string key = texts.Update("", deutsch);
			texts.InitLanguage("english");
			texts.Update(key, english);
			return key;
		}

		public static IModel Write(string file, string deutsch, string english, int products, Image icon = null)
		{
			IModelManager modelMgr = ModelManager.Instance();
			IModel current = modelMgr.GetModel();
			modelMgr.CreateModel();
			IModel model = modelMgr.GetModel();
			IAppTextRes texts = model.GetAppTextRessources();
			texts.InitLanguages(new ArrayList(new string[] { "deutsch", "english" }));
			model.GetBusinessUnit().SetAttributes(Text(texts, deutsch, english), Text(texts, "Logo", "Logo"), icon);
			IProductLine line = (IProductLine)model.GetBusinessUnit().AddChildren();
			line.SetAttributes(Text(texts, "Flaschen", "Bottles"), "", null);
			IModelToolBox modelTools = ModelToolBox.Instance();
			modelTools.SetLayerManager(model.GetLayerManager());
			for (int i = 1; i <= products; i++)
			{
				IProduct product = (IProduct)line.AddChildren();
				product.SetAttributes(Text(texts, "Flasche " + i, "Bottle " + i), Text(texts, "Glas " + i, "Glass " + i), i == 1 ? icon : null);
				ILabel label = (ILabel)product.AddChildren();
				label.SetAttributes(Text(texts, "Etikett", "Label"), "", Color.White);
				modelTools.AddShapeToLabel(label, ShapeToolBox.Instance().CreateRect(label, 420, 100, new Point(0, 10)),
					model.GetLayerManager().GetLayerFromId("layer_1"));
				modelTools.AddShapeToLabel(label, ShapeToolBox.Instance().CreateTextField(label, 400, 80, new Point(10, 20)),
					model.GetLayerManager().GetLayerFromId("layer_3"));
			}
			model.SetModelSetting(Defines.bInsertPN, true);
			model.SetModelSetting(Defines.plName, Text(texts, "Produktlinien", "Product lines"));
			new MyXmlWriter(file).WriteDataRoot(model);
			modelMgr.SetModel(current);
			return model;
		}
	}
}
