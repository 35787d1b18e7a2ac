using System.Collections;
using System.Drawing;
using System.IO;
using Galrano.Interfaces;
using Galrano.Model;
using Galrano.Utils;
using Xunit;

namespace Galrano.Tests
{
	[Collection("Model parts")]
	public class CatalogueTests
	{
		/// <summary>
		/// A text in both languages; returns its key.
		/// </summary>
		private static string Text(IAppTextRes texts, string deutsch, string english)
		{
			texts.InitLanguage("deutsch");
			string key = texts.Update("", deutsch);
			texts.InitLanguage("english");
			texts.Update(key, english);
			return key;
		}

		[Fact]
		public void CatalogueWrittenWithTheModelApiIsReadFromTheDataFolder()
		{
			IModelManager modelMgr = ModelManager.Instance();
			modelMgr.CreateModel();
			IModel model = modelMgr.GetModel();
			IAppTextRes texts = model.GetAppTextRessources();
			texts.InitLanguages(new ArrayList(new string[] { "deutsch", "english" }));
			model.GetBusinessUnit().SetAttributes(Text(texts, "Gefahrstoffe", "Hazardous substances"), Text(texts, "Logo", "Logo"), null);
			IProductLine line = (IProductLine)model.GetBusinessUnit().AddChildren();
			line.SetAttributes(Text(texts, "Flaschen", "Bottles"), "", null);
			IProduct product = (IProduct)line.AddChildren();
			product.SetAttributes(Text(texts, "Flasche 1 l", "Bottle 1 l"), "", null);
			ILabel label = (ILabel)product.AddChildren();
			label.SetAttributes(Text(texts, "Etikett", "Label"), "", Color.White);
			IModelToolBox modelTools = ModelToolBox.Instance();
			modelTools.SetLayerManager(model.GetLayerManager());
			IShape field = ShapeToolBox.Instance().CreateTextField(label, 400, 80, new Point(10, 20));
			modelTools.AddShapeToLabel(label, field, model.GetLayerManager().GetLayerFromId("layer_3"));
			modelTools.AddShapeToLabel(label, ShapeToolBox.Instance().CreateRect(label, 420, 100, new Point(0, 10)));
			model.SetModelSetting(Defines.bInsertPN, true);
			model.SetModelSetting(Defines.plName, Text(texts, "Produktlinien", "Product lines"));

			string dataDir = Path.GetDirectoryName(ShapeFileTests.TempFile(Path.Combine("Data", "x")));
			Directory.CreateDirectory(dataDir);
			Assert.True(new MyXmlWriter(Path.Combine(dataDir, "catalogue.cfx")).WriteDataRoot(model));
			File.WriteAllText(Path.Combine(dataDir, "broken.cfx"), "<SOAP-ENV:Envelope");

			// as UI_Main.InitFileManager and UpdateTabpages read Data\*.cfx; an unreadable one is left out
			IFileManager fileMgr = new FileManager();
			fileMgr.AddCatalogs(fileMgr.SearchFiles(dataDir, "*.cfx", false));
			ArrayList files = fileMgr.GetCatalogFilePathes();
			Assert.Single(files);
			IModel read = fileMgr.GetModel((string)files[0]);
			Assert.NotSame(model, read);
			IAppTextRes readTexts = read.GetAppTextRessources();
			IProductLine readLine = (IProductLine)read.GetBusinessUnit().GetProductLines()[0];
			IProduct readProduct = (IProduct)readLine.GetProducts()[0];
			ILabel readLabel = (ILabel)readProduct.GetLabels()[0];
			Assert.Same(read.GetBusinessUnit(), readLine.BusinessUnit);
			Assert.Same(readLine, readProduct.ProductLine);
			Assert.Same(readProduct, readLabel.Product);
			Assert.True((bool)read.GetModelSetting(Defines.bInsertPN));

			string[][] expected = {
				new string[] { "deutsch", "Gefahrstoffe", "Flaschen", "Flasche 1 l", "Etikett", "Produktlinien" },
				new string[] { "english", "Hazardous substances", "Bottles", "Bottle 1 l", "Label", "Product lines" } };
			foreach (string[] names in expected)
			{
				readTexts.InitLanguage(names[0]);
				Assert.Equal(names[1], readTexts.GetValue(read.GetBusinessUnit().Name));
				Assert.Equal(names[2], readTexts.GetValue(readLine.Name));
				Assert.Equal(names[3], readTexts.GetValue(readProduct.Name));
				Assert.Equal(names[4], readTexts.GetValue(((IModelObject)readLabel).Name));
				Assert.Equal(names[5], readTexts.GetValue((string)read.GetModelSetting(Defines.plName)));
			}

			ArrayList shapes = readLabel.GetShapes(false, false);
			Assert.Equal(2, shapes.Count);
			Assert.Equal(new Rectangle(10, 20, 400, 80), ((IShape)shapes[0]).GetBoundingRect());
			Assert.Same(readLabel, ((IShape)shapes[0]).GetLabel());
			Assert.Equal("layer_3", read.GetLayerManager().GetLayer(shapes[0]).Id);
			Assert.NotNull(read.GetLayerManager().GetLayer(shapes[1]));
		}
	}
}
