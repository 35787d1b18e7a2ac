/*
 * Checks that LabelSettings writes its language, printer offsets, catalogue files and last opened
 * files to an XML file beside the program and reads them back. A missing or unreadable file must
 * leave the defaults. The test first loads with no file and then with broken XML. It then sets
 * values, saves, changes them again only in memory, and loads. The load must bring back exactly
 * what was saved.
 */
using System.IO;
using System.Windows.Forms;
using Galrano.Label_Utils;
using Xunit;

namespace Galrano.Tests
{
	[Collection("Model parts")]
	public class LabelSettingsTests
	{
		[Fact]
		public void SettingsComeBackFromTheirFileAndAMissingOrBrokenFileKeepsTheDefaults()
		{
			// LabelSettings keeps its file beside the program
			string file = Path.Combine(Application.StartupPath, "settings_Label.xml");
			LabelSettings settings = LabelSettings.Instance();
			try
			{
				// Both loads run before any assert, so the defaults checked below must survive a
				// missing file followed by a malformed one.
				File.Delete(file);
				settings.Load();
				File.WriteAllText(file, "<no settings");
				settings.Load();
				Assert.Null(settings.Language);
				Assert.Empty(settings.GetFiles());
				Assert.Empty(settings.GetAllFiles());
				Assert.Equal(0f, settings.PrinterDiv.DivLeft);

				settings.Language = "english";
				settings.PrinterDiv.DivLeft = 1.5f;
				settings.PrinterDiv.DivTop = -2f;
				settings.AddCatalogFile("hidden.cfx", false, false);
				settings.AddCatalogFile("shown.cfx", true, false);
				settings.AddLastOpenedFile("first.lfx");
				settings.AddLastOpenedFile("second.lfx");
				settings.Save();
				// changed in memory only
				settings.Language = "deutsch";
				settings.PrinterDiv = new PrinterDivergence();
				settings.AddCatalogFile("shown.cfx", false, false);
				settings.GetFiles().Clear();

				// Loading must replace each in-memory change: the language, the new
				// PrinterDivergence, the unhidden catalogue file and the cleared list.
				settings.Load();
				Assert.Equal("english", settings.Language);
				// Last opened files come back newest first, the reverse of the order they were
				// added.
				Assert.Equal(new object[] { "second.lfx", "first.lfx" }, settings.GetFiles().ToArray());
				Assert.Equal(new object[] { "hidden.cfx" }, settings.GetHiddenFiles().ToArray());
				Assert.Equal(new object[] { "shown.cfx" }, settings.GetVisibleFiles().ToArray());
				Assert.Equal(1.5f, settings.PrinterDiv.DivLeft);
				Assert.Equal(-2f, settings.PrinterDiv.DivTop);
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
