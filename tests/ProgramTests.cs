/*
 * Runs on the shared program that ProgramFixture starts and acts on its main window through OnUI.
 * One test checks the German start state, then switches to English from the language menu and
 * checks the menus, the library label, the window title and the page control. The other opens the
 * Info dialog and reads its title.
 */
using System;
using System.Windows.Forms;
using Galrano.Document;
using Galrano.Label_Utils;
using Galrano.UI_Label.Controls;
using Galrano.UI_Utils;
using Galrano.UI_Utils.Controls;
using Xunit;

namespace Galrano.Tests
{
	[Collection("Program")]
	public class ProgramTests
	{
		private readonly ProgramFixture program;

		public ProgramTests(ProgramFixture program)
		{
			this.program = program;
		}

		private static CustomMenuItem MenuItem(Form main, string name)
		{
			// Searches only the top-level items of the main menu, by control name; returns null if
			// none matches.
			foreach (CustomMenuItem item in main.Menu.MenuItems)
			{
				if (item.Name == name)
				{
					return item;
				}
			}
			return null;
		}

		private static CustomMenuItem SubItem(MenuItem menu, string text)
		{
			// Submenu items are matched by their shown text, so the language entry is found under
			// the label it displays.
			foreach (CustomMenuItem item in menu.MenuItems)
			{
				if (item.Text == text)
				{
					return item;
				}
			}
			return null;
		}

		[Fact]
		public void StartsWithGermanMenusAndAnEmptyPageAndSwitchesToEnglish()
		{
			program.OnUI(() =>
			{
				Form main = program.Main;
				Assert.True(main.Visible);
				Assert.Equal("Datei", MenuItem(main, "mi_File").Text);
				Assert.Equal("Hilfe", MenuItem(main, "mi_Help").Text);
				Assert.Equal(28, ProgramFixture.Get<ToolBar>(main, "ignore_mainToolBar").Buttons.Count);
				Assert.Equal("Symbolbibliothek", ProgramFixture.Get<Label>(main, "l_Library").Text);
				Assert.Single(DocumentManager.Instance().GetDocument().GetPages());
				Assert.Empty(DocumentManager.Instance().GetDocument().GetLabels());
				// a saved document, changed since
				string file = ShapeFileTests.TempFile("switch.lfx");
				// The document is saved and then changed, so after the switch the title must still
				// carry the file name and the change mark.
				Assert.True(DocumentManager.Instance().SaveDocument(file));
				program.Main.OpenFile(file);
				program.Main.AddLabel(ProgramFixture.Template(), false);

				SubItem(MenuItem(main, "mi_Language"), "english").PerformClick();
				Assert.Equal("english", LabelSettings.Instance().Language);
				Assert.Equal("File", MenuItem(main, "mi_File").Text);
				Assert.Equal("Help", MenuItem(main, "mi_Help").Text);
				Assert.Equal("Symbol library", ProgramFixture.Get<Label>(main, "l_Library").Text);
				// The trailing asterisk comes from the label added after opening.
				Assert.EndsWith("<<" + file + ">>*", main.Text);
				Assert.Equal("1 of 1", ProgramFixture.Get<TextBox>(ProgramFixture.Get<PageCtrl>(main, "pageCtrl"), "ignore_tbPages").Text);
			});
		}

		[Fact]
		public void HelpInfoOpensTheAboutDialog()
		{
			string title = null;
			program.OnUI(() =>
			{
				// Queued before the handler runs, so it executes once the handler's dialog is open
				// and messages are processed again; it reads the title and closes the form.
				program.Main.BeginInvoke(new MethodInvoker(() =>
				{
					foreach (Form form in Application.OpenForms)
					{
						if (form is Info)
						{
							title = form.Controls["s_TitleLabel"].Text;
							form.Close();
						}
					}
				}));
				program.Main.mi_Info_Click(null, EventArgs.Empty);
			});
			Assert.Contains("Galrano", title);
		}
	}
}
