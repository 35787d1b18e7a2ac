using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Galrano.Document;
using Galrano.Interfaces;
using Galrano.UI_Label.Controls;
using Galrano.Utils;
using Xunit;

namespace Galrano.Tests
{
	/// <summary>
	/// Special > Import data and Special > Show positions on labels inserted from the start
	/// catalogue, whose labels each hold one read-only text field.
	/// </summary>
	[Collection("Program")]
	public class DataImportTests
	{
		private readonly ProgramFixture program;

		public DataImportTests(ProgramFixture program)
		{
			this.program = program;
		}

		/// <summary>
		/// A new document with the given number of labels of the first product.
		/// </summary>
		private IDocument NewDocument(int labels)
		{
			program.Main.CreateNewDocument();
			Data data = CatalogueTabsTests.DataView(CatalogueTabsTests.FoundAtStart("start.cfx"));
			ProgramFixture.Get<ListView>(data, "lvProducts").Items[0].Selected = true;
			ProgramFixture.Get<NumericUpDown>(data, "ignore_tbInsert").Value = labels;
			ProgramFixture.Get<Button>(data, "bt_InsertL").PerformClick();
			return DocumentManager.Instance().GetDocument();
		}

		private void Close(IDocument doc)
		{
			doc.IsDirty = false;
			program.Main.CreateNewDocument();
		}

		/// <summary>
		/// The texts and font sizes of the read-only fields by position.
		/// </summary>
		private static string[] Fields(IDocument doc)
		{
			ArrayList fields = doc.GetLabelTextFields();
			string[] texts = new string[fields.Count];
			foreach (TextField field in fields)
			{
				texts[field.Position] = field.Text + "|" + field.GetFont().Size;
			}
			return texts;
		}

		/// <summary>
		/// Red pixels of the position numbers on the page as the window draws it.
		/// </summary>
		private int RedPixels()
		{
			Bitmap page = new Bitmap(800, 400);
			using (Graphics g = Graphics.FromImage(page))
			{
				g.Clear(Color.White);
				ProgramFixture.Call(program.Main, "DoPaint", g);
			}
			int count = 0;
			for (int x = 0; x < page.Width; x++)
			{
				for (int y = 0; y < page.Height; y++)
				{
					Color c = page.GetPixel(x, y);
					count += c.R > 200 && c.G < 100 && c.B < 100 ? 1 : 0;
				}
			}
			return count;
		}

		/// <summary>
		/// Runs the action on the dialog that the next call opens, then closes it if still open.
		/// </summary>
		private void OnDialog<T>(Action<T> action) where T : Form
		{
			program.Main.BeginInvoke(new MethodInvoker(() =>
			{
				foreach (Form form in new ArrayList(Application.OpenForms))
				{
					if (form.Modal)
					{
						if (form is T)
						{
							action((T)form);
						}
						form.DialogResult = DialogResult.Cancel;
					}
				}
			}));
		}

		[Fact]
		public void ImportDataFillsTheReadOnlyFieldsFromTheStartPositionAndShrinksFontsToFit()
		{
			string file = ShapeFileTests.TempFile("records.txt");
			string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			string longText = "a record far too long for the field it goes into";
			File.WriteAllText(file, "one\r\ntwo" + separator + "lines\r\n" + longText + "\r\n");
			program.OnUI(() =>
			{
				IDocument doc = NewDocument(4);
				string[] before = Fields(doc);
				OnDialog<Import>(dialog =>
				{
					dialog.Controls["tb_File"].Text = file;
					((NumericUpDown)dialog.Controls["ignore_tb_StartPos"]).Value = 2;
					((Button)dialog.Controls["bt_OK"]).PerformClick();
				});
				CatalogueTabsTests.MenuItem(program.Main, "mi_Special", "mi_ImportData").PerformClick();

				string[] after = Fields(doc);
				Assert.Equal(before[0], after[0]);
				Assert.Equal("one|10", after[1]);
				Assert.StartsWith("two\nlines|", after[2]);
				Assert.StartsWith(longText + "|", after[3]);
				Assert.True(float.Parse(after[3].Split('|')[1]) < float.Parse(after[2].Split('|')[1]));
				// the product name fields are not filled
				Assert.Equal(4, after.Length);
				Close(doc);
			});
		}

		[Theory]
		[InlineData("one\r\ntwo\r\n", 3)]
		[InlineData("", 0)]
		public void AStartPastTheLastFieldOrAnEmptyFileLeavesThePageAsItWas(string records, int start)
		{
			string file = ShapeFileTests.TempFile("records.txt");
			File.WriteAllText(file, records);
			program.OnUI(() =>
			{
				IDocument doc = NewDocument(3);
				string[] before = Fields(doc);
				program.Main.ImportData(file, start);
				Assert.Equal(before, Fields(doc));
				Close(doc);
			});
		}

		[Fact]
		public void ShowPositionsDrawsTheFieldNumbersOnThePageButNotInPrint()
		{
			program.OnUI(() =>
			{
				IDocument doc = NewDocument(2);
				Assert.Equal(0, RedPixels());
				CatalogueTabsTests.MenuItem(program.Main, "mi_Special", "mi_ShowPos").PerformClick();
				Assert.True(program.Main.PosVisible);
				Assert.True(CatalogueTabsTests.MenuItem(program.Main, "mi_Special", "mi_ShowPos").Checked);
				Assert.True(RedPixels() > 0);

				// off while File > Print runs (its dialog, or the box that there is no printer)
				bool? shownWhilePrinting = null;
				OnDialog<Form>(dialog => shownWhilePrinting = ShapeToolBox.Instance().GetDrawTextPos());
				program.Main.mi_Print_Click(null, EventArgs.Empty);
				Assert.False(shownWhilePrinting);
				Assert.True(ShapeToolBox.Instance().GetDrawTextPos());

				// the Import dialog's check box shows the setting and switches it
				bool? boxChecked = null;
				OnDialog<Import>(dialog =>
				{
					CheckBox box = (CheckBox)dialog.Controls["cb_ShowPos"];
					boxChecked = box.Checked;
					box.Checked = false;
				});
				CatalogueTabsTests.MenuItem(program.Main, "mi_Special", "mi_ImportData").PerformClick();
				Assert.True(boxChecked);
				Assert.False(program.Main.PosVisible);
				Assert.False(CatalogueTabsTests.MenuItem(program.Main, "mi_Special", "mi_ShowPos").Checked);
				Assert.Equal(0, RedPixels());
				Close(doc);
			});
		}
	}
}
