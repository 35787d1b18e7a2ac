/*
 * Drives the running main form through ProgramFixture. Each test hands its body to program.OnUI,
 * works the menus, tabs and data view controls as a user would, then checks the tabs, View
 * entries, settings and document that result. The public static helpers find catalogues in Data,
 * menu items and data views. Answer queues the reply to the next message box and counts how many
 * were answered.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Galrano.Document;
using Galrano.Interfaces;
using Galrano.Label_Utils;
using Galrano.UI_Label;
using Galrano.UI_Label.Controls;
using Galrano.UI_Label.Utils;
using Galrano.UI_Utils;
using Galrano.Utils;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Galrano.Tests
{
	/// <summary>
	/// Catalogues in the running program: Special > Import file, the tabs, the View menu and
	/// inserting labels from a tab.
	/// </summary>
	[Collection("Program")]
	public class CatalogueTabsTests
	{
		/// <summary>
		/// The shared fixture that holds the main form; tests of the "Program" collection run one
		/// after another on it.
		/// </summary>
		private readonly ProgramFixture program;
		/// <summary>
		/// Counts message boxes answered through Answer; the import test expects it to rise by one
		/// for each overwrite question.
		/// </summary>
		private int asked;

		public CatalogueTabsTests(ProgramFixture program)
		{
			this.program = program;
		}

		/// <summary>
		/// Writes a catalogue as an editor would; the texts' language is the program's again after.
		/// </summary>
		public static string WriteCatalogue(string name, string deutsch, string english, int products, Image icon = null)
		{
			string file = ShapeFileTests.TempFile(name);
			TestCatalogue.Write(file, deutsch, english, products, icon);
			// Writing a catalogue leaves the shared text resources in its last language, so they
			// are set back to the LabelSettings language before the path is returned.
			Galrano.Model.AppTextRes.Instance().InitLanguage(LabelSettings.Instance().Language);
			return file;
		}

		/// <summary>
		/// The name a catalogue in Data\ has at the next start (UI_Main.InitFileManager).
		/// </summary>
		public static string FoundAtStart(string fileName)
		{
			// Searches only the top level of Data for .cfx files and matches on the bare file
			// name; returns the path FileManager reports, or null when there is none.
			foreach (string file in new FileManager().SearchFiles(ProgramFixture.DataDir, "*.cfx", false))
			{
				if (Path.GetFileName(file) == fileName)
				{
					return file;
				}
			}
			return null;
		}

		public static CustomMenuItem MenuItem(Form main, string menu, string item)
		{
			foreach (CustomMenuItem top in main.Menu.MenuItems)
			{
				if (top.Name == menu)
				{
					foreach (CustomMenuItem sub in top.MenuItems)
					{
						// Name matches View entries, whose Name is a catalogue path; Text matches
						// entries found by their caption, such as the language items "deutsch" and
						// "english".
						if (sub.Name == item || sub.Text == item)
						{
							return sub;
						}
					}
				}
			}
			return null;
		}

		public static void SetLanguage(Form main, string language)
		{
			CustomMenuItem item = MenuItem(main, "mi_Language", language);
			// Clicks only when the language is not yet chosen, so calling this twice does not
			// click the checked item.
			if (!item.Checked)
			{
				item.PerformClick();
			}
			// a catalogue written by a test leaves the texts in its last language
			Galrano.Model.AppTextRes.Instance().InitLanguage(language);
		}

		public static Data DataView(string file)
		{
			// The tab is looked up by the catalogue's path and selected before its view is
			// returned.
			MyTabPage tab = TabPageCtrl.Instance().FindTabPage(file);
			((TabControl)tab.Parent).SelectedTab = tab;
			// The first control of a catalogue tab is its Data view.
			return (Data)tab.Controls[0];
		}

		/// <summary>
		/// How many tabs and View entries a catalogue has.
		/// </summary>
		private int[] Shown(string file)
		{
			// Index 0 counts tabs named by the file and index 1 counts View entries with that
			// name; { 1, 1 } means the catalogue shows once in each.
			int[] count = new int[2];
			foreach (TabPage tab in program.Main.GetTabControl().TabPages)
			{
				count[0] += tab.Name == file ? 1 : 0;
			}
			// The View menu is reached as the parent of the catalogue's own entry.
			foreach (CustomMenuItem item in MenuItem(program.Main, "mi_View", file).Parent.MenuItems)
			{
				count[1] += item.Name == file ? 1 : 0;
			}
			return count;
		}

		private static int Products(string file)
		{
			IModel model = (IModel)TabPageCtrl.Instance().FindTabPage(file).Tag;
			// Counts the products of the first product line in the model the tab holds in Tag.
			return ((IProductLine)model.GetBusinessUnit().GetProductLines()[0]).GetProducts().Count;
		}

		/// <summary>
		/// Answers the message box that the next call shows.
		/// </summary>
		private void Answer(DialogResult answer)
		{
			// The callback increments asked, so the count tells how many boxes were answered.
			program.Answer(answer, () => asked++);
		}

		private static LabelSettings SavedSettings()
		{
			// Reads the settings file from disk rather than LabelSettings.Instance, so asserts see
			// what the next start would load.
			return (LabelSettings)new MyXmlReader(ProgramFixture.SettingsFile).ReadDataRoot();
		}

		[Fact]
		public void ImportingACatalogueCopiesItIntoDataAddsATabAndAViewEntryAndAsksBeforeOverwriting()
		{
			program.OnUI(() =>
			{
				// German first, so the captions are checked against the German names.
				SetLanguage(program.Main, "deutsch");
				string source = WriteCatalogue("chemie.cfx", "Chemie", "Chemistry", 2);
				program.Main.ImportFile(source);

				// The import copies the catalogue into Data; the copy's path, not the source's,
				// names the tab and the View entry.
				string file = FoundAtStart("chemie.cfx");
				Assert.NotNull(file);
				MyTabPage tab = TabPageCtrl.Instance().FindTabPage(file);
				Assert.Equal("Chemie", tab.Text);
				Assert.Same(tab, program.Main.GetTabControl().SelectedTab);
				Assert.Equal("Chemie", MenuItem(program.Main, "mi_View", file).Text);
				Assert.True(MenuItem(program.Main, "mi_View", file).Checked);
				// Visible both in memory and in the saved file.
				Assert.Contains(file, LabelSettings.Instance().GetVisibleFiles().ToArray());
				Assert.Contains(file, SavedSettings().GetVisibleFiles().ToArray());

				// the source changes; No keeps the copy in Data, Yes replaces it
				WriteCatalogue("chemie.cfx", "Chemie", "Chemistry", 5);
				// Each reply is queued before its import; asked reaching 1 and then 2 shows one
				// question per import, and product counts of 2 and then 5 show which copy is
				// loaded.
				Answer(DialogResult.No);
				program.Main.ImportFile(source);
				Assert.Equal(1, asked);
				Assert.Equal(2, Products(file));
				Answer(DialogResult.Yes);
				program.Main.ImportFile(source);
				Assert.Equal(2, asked);
				Assert.Equal(5, Products(file));
				// Replacing the copy reuses its tab and View entry instead of adding another.
				Assert.Equal(new int[] { 1, 1 }, Shown(file));
			});
		}

		[Fact]
		public void ImportingAZipAddsATabForEachCatalogueInIt()
		{
			string zip = ShapeFileTests.TempFile("catalogues.zip");
			program.OnUI(() =>
			{
				SetLanguage(program.Main, "deutsch");
				using (ZipOutputStream stream = new ZipOutputStream(File.Create(zip)))
				{
					foreach (string name in new string[] { "Biologie", "Physik" })
					{
						// Each catalogue is written with its name in both languages, so its German
						// caption equals the name.
						string file = WriteCatalogue(name + ".cfx", name, name, 1);
						stream.PutNextEntry(new ZipEntry(name + ".cfx"));
						byte[] bytes = File.ReadAllBytes(file);
						stream.Write(bytes, 0, bytes.Length);
					}
				}
				// as Special > Import file does with a .zip
				ProgramFixture.Call(program.Main, "ImportZipFile", zip);

				// Each catalogue in the zip gets its own tab captioned with its German name; the
				// last one is also checked in View and listed as visible.
				Assert.Equal("Biologie", TabPageCtrl.Instance().FindTabPage(FoundAtStart("Biologie.cfx")).Text);
				Assert.Equal("Physik", TabPageCtrl.Instance().FindTabPage(FoundAtStart("Physik.cfx")).Text);
				Assert.True(MenuItem(program.Main, "mi_View", FoundAtStart("Physik.cfx")).Checked);
				Assert.Contains(FoundAtStart("Physik.cfx"), LabelSettings.Instance().GetVisibleFiles().ToArray());
				// the unpacked copies are gone from Temp
				Assert.False(File.Exists(Path.Combine(Environment.GetEnvironmentVariable("Temp"), "Physik.cfx")));
			});
		}

		[Fact]
		public void AtAStartWithSeveralCataloguesTheFirstTabShowsItsCatalogue()
		{
			program.OnUI(() =>
			{
				// A second catalogue next to start.cfx, so at least two tabs are rebuilt.
				program.Main.ImportFile(WriteCatalogue("zweite.cfx", "Zweite", "Second", 1));
				// as UI_Main.LoadData makes the tabs at a start
				program.Main.GetTabControl().TabPages.Clear();
				// InitTabPages is called by name after the tabs are cleared, which repeats the
				// build done at a start.
				ProgramFixture.Call(program.Main, "InitTabPages");
				TabPage first = program.Main.GetTabControl().SelectedTab;
				// The first tab must be the selected one, be visible and have its product list
				// filled.
				Assert.Same(program.Main.GetTabControl().TabPages[0], first);
				Assert.True(first.Visible);
				Assert.NotEmpty(ProgramFixture.Get<ListView>(first.Controls[0], "lvProducts").Items);
			});
		}

		[Fact]
		public void UncheckingAViewEntryHidesItsTabCheckingShowsItAndTheChoiceIsSaved()
		{
			// start.cfx is found in Data by the same search a start uses; its path is read before
			// the UI work begins.
			string file = FoundAtStart("start.cfx");
			program.OnUI(() =>
			{
				// The first click hides the catalogue: the tab goes, the entry is unchecked and
				// the file is saved among the hidden ones.
				MenuItem(program.Main, "mi_View", file).PerformClick();
				Assert.Null(TabPageCtrl.Instance().FindTabPage(file));
				Assert.False(MenuItem(program.Main, "mi_View", file).Checked);
				// what the next start reads
				Assert.Contains(file, SavedSettings().GetHiddenFiles().ToArray());

				// Checking the entry again brings the tab back and saves the file among the
				// visible ones.
				MenuItem(program.Main, "mi_View", file).PerformClick();
				Assert.NotNull(TabPageCtrl.Instance().FindTabPage(file));
				Assert.True(MenuItem(program.Main, "mi_View", file).Checked);
				Assert.Contains(file, SavedSettings().GetVisibleFiles().ToArray());
			});
		}

		[Fact]
		public void ATabShowsProductLinesProductsWithAndWithoutPicturesAndTooltipsInTheCurrentLanguage()
		{
			program.OnUI(() =>
			{
				SetLanguage(program.Main, "deutsch");
				// A 70 x 70 red bitmap; reading its centre pixel (35, 35) back from the image list
				// shows the picture arrived unchanged.
				Bitmap icon = new Bitmap(70, 70);
				using (Graphics g = Graphics.FromImage(icon))
				{
					g.Clear(Color.Red);
				}
				// one picture for the logo and the first product
				program.Main.ImportFile(WriteCatalogue("bilder.cfx", "Bilder", "Pictures", 2, icon));
				string file = FoundAtStart("bilder.cfx");
				Data data = DataView(file);
				ListView products = ProgramFixture.Get<ListView>(data, "lvProducts");
				ComboBox lines = ProgramFixture.Get<ComboBox>(data, "cb_ProdLines");

				Assert.Equal("Produktlinien", ProgramFixture.Get<Label>(data, "ignore_lProductLines").Text);
				Assert.Single(lines.Items);
				Assert.Equal("Flaschen", lines.Text);
				Assert.Equal("Flasche 1", products.Items[0].Text);
				Assert.Equal("Flasche 2", products.Items[1].Text);
				// Only the first product has a picture, so the second has ImageIndex -1, meaning
				// no image.
				Assert.Equal(-1, products.Items[1].ImageIndex);
				Bitmap picture = (Bitmap)products.LargeImageList.Images[products.Items[0].ImageIndex];
				Assert.Equal(Color.Red.ToArgb(), picture.GetPixel(35, 35).ToArgb());
				Assert.NotNull(ProgramFixture.Get<PictureBox>(data, "pBLogo").Image);
				CheckBox pictures = ProgramFixture.Get<CheckBox>(data, "cb_ShowIcons");
				// Clearing cb_ShowIcons switches to plain List view, and setting it again returns
				// to LargeIcon.
				pictures.Checked = false;
				Assert.Equal(View.List, products.View);
				pictures.Checked = true;
				Assert.Equal(View.LargeIcon, products.View);

				Rectangle item = products.Items[0].Bounds;
				// lvProducts_MouseMove is called by name with a point 5 pixels inside the first
				// item, so the tooltip is the one for that product.
				ProgramFixture.Call(data, "lvProducts_MouseMove", products, new MouseEventArgs(MouseButtons.None, 0, item.X + 5, item.Y + 5, 0));
				Assert.Equal("Glas 1", ProgramFixture.Get<ToolTip>(data, "toolTip").GetToolTip(products));

				// Switching to English must relabel the same tab, View entry, combo box items,
				// product items and label in place.
				SetLanguage(program.Main, "english");
				Assert.Equal("Pictures", TabPageCtrl.Instance().FindTabPage(file).Text);
				Assert.Equal("Pictures", MenuItem(program.Main, "mi_View", file).Text);
				Assert.Equal("Bottles", lines.Items[0].ToString());
				Assert.Equal("Bottle 1", products.Items[0].Text);
				Assert.Equal("Product lines", ProgramFixture.Get<Label>(data, "ignore_lProductLines").Text);
				// Back to German for the tests that follow.
				SetLanguage(program.Main, "deutsch");
			});
		}

		[Fact]
		public void InsertPutsTheChosenCountOfLabelsOnThePagesInReadingOrderWithTheProductName()
		{
			program.OnUI(() =>
			{
				SetLanguage(program.Main, "deutsch");
				// A fresh document, so the label count starts from zero.
				program.Main.CreateNewDocument();
				IDocument doc = DocumentManager.Instance().GetDocument();
				Data data = DataView(FoundAtStart("start.cfx"));
				ListView products = ProgramFixture.Get<ListView>(data, "lvProducts");
				// The second product is chosen; its name is expected on every inserted label.
				products.Items[1].Selected = true;
				// five labels of 420 a row on A4, more than a page of rows
				ProgramFixture.Get<NumericUpDown>(data, "ignore_tbInsert").Value = 76;
				// At five a row, 76 labels make 16 rows: 15 full rows and one row holding a single
				// label. The asserts expect them to fill one page and spill onto a second.
				ProgramFixture.Get<Button>(data, "bt_InsertL").PerformClick();

				Assert.Equal(76, doc.GetLabels().Count);
				Assert.Equal(2, doc.GetPageCount());
				// Every page's first label and every row's first label must start at the first
				// label's X, and each page's first label at its position.
				Point first = ((ILabel)doc.GetLabels()[0]).Position;
				foreach (IPage page in doc.GetPages())
				{
					ILabel before = null;
					foreach (ILabel label in page.GetLabels())
					{
						// left to right, then the next row from the left; each page from the top
						Point at = label.Position;
						Assert.True(before == null ? at == first
							: at.Y == before.Position.Y && at.X > before.Position.X || at.Y > before.Position.Y && at.X == first.X);
						// Shape 2 of each inserted label is taken as the product name field, and
						// its layer must be layer_7.
						TextField name = (TextField)label.GetShapes(false, false)[2];
						Assert.Equal("Flasche 2", name.Text);
						Assert.Equal("layer_7", doc.GetLayerManager().GetLayer(name).Id);
						before = label;
					}
				}

				// a double click inserts the product once; without bInsertPN no name is added
				IModel model = (IModel)TabPageCtrl.Instance().FindTabPage(FoundAtStart("start.cfx")).Tag;
				// bInsertPN is switched off only for the double click and set back at once,
				// because the model is shared with later tests.
				model.SetModelSetting(Defines.bInsertPN, false);
				ProgramFixture.Call(data, "lvProducts_DoubleClick", products, EventArgs.Empty);
				model.SetModelSetting(Defines.bInsertPN, true);
				Assert.Equal(77, doc.GetLabels().Count);
				// With the name left out, the new label has two shapes, while inserted labels had
				// at least three, the third holding the name.
				Assert.Equal(2, doc.GetCurrentPage().GetLastLabel().GetShapes(false, false).Count);
				// Marked unchanged before a new document replaces it, so no labels carry into the
				// next test.
				doc.IsDirty = false;
				program.Main.CreateNewDocument();
			});
		}
	}
}
