/*
 * Drives documents, pages and undo through UI_Main's menu, toolbar and key handlers, as a user
 * would, on the UI thread of the shared program fixture. Modal boxes and file dialogs would block
 * the calling handler, so answers are set up before each call. Answer hands the fixture a result
 * for the next message box and counts it in asked. ChooseInFileDialog and AnswerAfter post work to
 * the message queue or start a timer, and these run while a modal loop pumps messages. Each test
 * then checks the document, the window title, the recent files and which commands are enabled.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Galrano.Document;
using Galrano.Interfaces;
using Galrano.Label_Utils;
using Galrano.UI_Label;
using Galrano.UI_Label.Controls;
using Galrano.UI_Utils;
using Galrano.UI_Utils.Controls;
using Galrano.Utils;
using Xunit;

namespace Galrano.Tests
{
	/// <summary>
	/// Documents, pages and undo through UI_Main's menu and toolbar handlers.
	/// </summary>
	[Collection("Program")]
	public class DocumentTests
	{
		private readonly ProgramFixture program;
		private UI_Main main;
		private Workbench workbench;
		private MouseHandling mouse;
		/// <summary>
		/// Counts the message boxes answered, through Answer's callback and each answer the timer
		/// gives; tests compare it with the number of questions they expect.
		/// </summary>
		private int asked;
		/// <summary>
		/// Set by AnswerAfter; a test that starts it must dispose it, or it keeps answering later
		/// dialogs.
		/// </summary>
		private Timer answering;

		public DocumentTests(ProgramFixture program)
		{
			this.program = program;
			main = program.Main;
			workbench = ProgramFixture.Get<Workbench>(main, "workbench");
			mouse = ProgramFixture.Get<MouseHandling>(main, "mouseHandling");
		}

		/// <summary>
		/// A folder of its own for the documents, where the file dialogs open: Mono's file dialog
		/// makes thumbnails of pictures on a thread that fails when the dialog closes at once.
		/// </summary>
		private static string Folder
		{
			get
			{
				string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "galrano-documents")).FullName;
				// The file dialogs open in LastOpenedDir, so setting it here makes every dialog in
				// these tests start in this folder.
				LabelSettings.Instance().LastOpenedDir = folder;
				return folder;
			}
		}

		private static IDocument Doc
		{
			get { return DocumentManager.Instance().GetDocument(); }
		}

		/// <summary>
		/// Answers the message box that the next call shows.
		/// </summary>
		private void Answer(DialogResult answer)
		{
			program.Answer(answer, () => asked++);
		}

		/// <summary>
		/// Once Mono's file dialog is up, types the file into it and accepts it; then gives the
		/// answer, if any, to the message box that follows.
		/// </summary>
		private void ChooseInFileDialog(string file, DialogResult answer = DialogResult.None)
		{
			// BeginInvoke queues the search, so it runs once the file dialog's modal loop pumps
			// messages; if no dialog is found yet, the lambda queues itself again and so polls
			// until one is up.
			main.BeginInvoke(new MethodInvoker(() =>
			{
				foreach (Form form in Application.OpenForms)
				{
					foreach (Control control in form.Controls)
					{
						// The file dialog is recognised as a visible form other than the main
						// window holding an editable drop-down combo box, which takes the typed
						// path.
						if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown && form.Visible && form != main)
						{
							control.Text = file;
							((Button)form.AcceptButton).PerformClick();
							if (answer != DialogResult.None)
							{
								AnswerAfter(form, answer);
							}
							return;
						}
					}
				}
				ChooseInFileDialog(file, answer);
			}));
		}

		/// <summary>
		/// Answers each message box that comes up after the dialog until the answering timer is
		/// disposed; a timer looks for them, as the dialog pumps messages while it closes.
		/// </summary>
		private void AnswerAfter(Form dialog, DialogResult answer)
		{
			// A Windows Forms timer ticks on the UI thread, so it still runs while a dialog's
			// modal loop is pumping.
			answering = new Timer();
			answering.Interval = 100;
			answering.Tick += delegate
			{
				// The open forms are copied first, since setting DialogResult closes a form and
				// changes the collection during the loop.
				foreach (Form form in new ArrayList(Application.OpenForms))
				{
					// The dialog passed in is skipped, so only boxes that come after it are
					// answered; passing the main window answers every modal box.
					if (form.Modal && form != dialog)
					{
						asked++;
						form.DialogResult = answer;
					}
				}
			};
			answering.Start();
		}

		private void Key(Keys key)
		{
			// The workbench's key handler is called directly, so the keys work without the window
			// having focus.
			ProgramFixture.Call(main, "OnKeyDownWorkbench", workbench, new KeyEventArgs(key));
		}

		private MenuItem Menu(string key)
		{
			return ProgramFixture.Get<MainMenuController>(main, "menuCtrl").FindMenuItem(key);
		}

		private static string Text(IShape field)
		{
			return DocumentManager.Instance().GetDocumentAccessor(field).GetText();
		}

		[Fact]
		public void NewAsksAboutChangesAndGivesAnEmptyPage()
		{
			program.OnUI(() =>
			{
				program.NewDocumentWithLabels(1);
				// A trailing asterisk in the title marks unsaved changes.
				Assert.EndsWith("*", main.Text);
				Answer(DialogResult.Cancel);
				// Cancel to the question about changes leaves the document and its label as they
				// were.
				main.mi_New_Click(null, EventArgs.Empty);
				Assert.Equal(1, asked);
				Assert.Single(Doc.GetLabels());

				// No discards the changes, so the toolbar's New opens an empty single-page
				// document titled "<<new>>".
				Answer(DialogResult.No);
				program.ToolBar("tt_btNew");
				Assert.Equal(2, asked);
				Assert.Equal(1, Doc.GetPageCount());
				Assert.Empty(Doc.GetLabels());
				Assert.EndsWith("<<new>>", main.Text);
			});
		}

		[Fact]
		public void SavedDocumentOpensAgainFromMenuAndRecentFiles()
		{
			string file = Path.Combine(Folder, "doc.lfx");
			// The file is deleted first, so File.Exists afterwards proves that Save As wrote it.
			File.Delete(file);
			program.OnUI(() =>
			{
				ILabel label = (ILabel)program.NewDocumentWithLabels(1)[0];
				// Shape 1 of a catalogue label is its text field; its text is checked again after
				// reopening.
				IShape field = (IShape)label.GetShapes(false, false)[1];
				DocumentManager.Instance().GetDocumentAccessor(field).SetText("Hallo");
				main.OnAddPage(null, EventArgs.Empty);
				// The label added after the new page sits on page 2, so the reopened document must
				// have two pages and two labels.
				main.AddLabel(ProgramFixture.Template(), false);
				ChooseInFileDialog(file);
				main.mi_SaveAs_Click(null, EventArgs.Empty);
				Assert.True(File.Exists(file));
				Assert.Equal(Path.GetDirectoryName(file), LabelSettings.Instance().LastOpenedDir);
				Assert.EndsWith("<<" + file + ">>", main.Text);
				// Save As puts the file at the top of the recent files list; this item is clicked
				// later to reopen it.
				MenuItem recent = Menu("mi_RecentFiles").MenuItems[0];
				Assert.Equal(file, recent.Text);

				Action reopened = () =>
				{
					Assert.Equal(2, Doc.GetPageCount());
					Assert.Equal(2, Doc.GetLabels().Count);
					ILabel first = (ILabel)Doc.GetPage(0).GetLabels()[0];
					Assert.Equal(label.GetShapes(false, false).Count, first.GetShapes(false, false).Count);
					Assert.Equal("Hallo", Text((IShape)first.GetShapes(false, false)[1]));
					Assert.Equal(((IShape)label.GetShapes(false, false)[2]).GetBoundingRect(), ((IShape)first.GetShapes(false, false)[2]).GetBoundingRect());
					Assert.EndsWith("<<" + file + ">>", main.Text);
				};
				// The document has just been saved, so New is called without an answer being set
				// up.
				main.mi_New_Click(null, EventArgs.Empty);
				main.RecentFile_Click(recent, EventArgs.Empty);
				reopened();
				main.mi_New_Click(null, EventArgs.Empty);
				ChooseInFileDialog(file);
				main.mi_Open_Click(null, EventArgs.Empty);
				reopened();
			});
		}

		[Fact]
		public void OpeningAsksOnceAboutChangesAndACancelKeepsTheDocument()
		{
			string file = Path.Combine(Folder, "asked.lfx");
			program.OnUI(() =>
			{
				main.CreateNewDocument();
				// The empty document is saved before the label is added, so opening this file
				// later gives a document with no labels.
				Assert.True(DocumentManager.Instance().SaveDocument(file));
				main.AddLabel(ProgramFixture.Template(), false);
				IDocument changed = Doc;
				Answer(DialogResult.Cancel);
				// OpenFile returns false when the question about changes is cancelled, and the
				// changed document stays current.
				Assert.False(main.OpenFile(file));
				Assert.Equal(1, asked);
				Assert.Same(changed, Doc);
				Assert.Single(Doc.GetLabels());

				// Through the menu, the file dialog comes first and the question about changes
				// follows it; the timer answers No, so the saved empty document replaces the
				// changed one.
				ChooseInFileDialog(file, DialogResult.No);
				main.mi_Open_Click(null, EventArgs.Empty);
				answering.Dispose();
				Assert.Equal(2, asked);
				Assert.Empty(Doc.GetLabels());
			});
		}

		[Fact]
		public void AFileThatIsNoDocumentShowsTheErrorAndIsNotListed()
		{
			string file = Path.Combine(Folder, "no.lfx");
			File.WriteAllText(file, "no document");
			program.OnUI(() =>
			{
				program.NewDocumentWithLabels(1);
				// The document is marked clean, so the only box OpenFile shows is the error,
				// answered with OK.
				Doc.IsDirty = false;
				int recent = LabelSettings.Instance().GetFiles().Count;
				Answer(DialogResult.OK);
				Assert.False(main.OpenFile(file));
				Assert.Equal(1, asked);
				Assert.DoesNotContain(file, main.Text);
				// A failed open must not add the file to the recent files or put it into the
				// title.
				Assert.Equal(recent, LabelSettings.Instance().GetFiles().Count);
				Assert.False(LabelSettings.Instance().GetFiles().Contains(file));
				main.mi_New_Click(null, EventArgs.Empty);
			});
		}

		[Fact]
		public void CloseHidesThePanelsAndDisablesPrintAndPages()
		{
			program.OnUI(() =>
			{
				program.NewDocumentWithLabels(1);
				// Marked clean so that closing asks nothing.
				Doc.IsDirty = false;
				main.mi_Close_Click(null, EventArgs.Empty);
				Assert.Null(Doc);
				Assert.False(workbench.Visible);
				Assert.False(ProgramFixture.Get<Panel>(main, "propPanel").Visible);
				Assert.False(ProgramFixture.Get<PageCtrl>(main, "pageCtrl").Visible);
				Assert.False(Menu("mi_Print").Enabled);
				Assert.False(Menu("mi_PrintPreview").Enabled);
				Assert.False(Menu("mi_AddPage").Enabled);
				Assert.False(ProgramFixture.Get<ToolBarButton>(main, "tt_btPrint").Enabled);
				Assert.False(Menu("mi_Save").Enabled);
				Assert.False(Menu("mi_SaveAs").Enabled);
				Assert.False(ProgramFixture.Get<ToolBarButton>(main, "tt_btSave").Enabled);
				// Ctrl+S does nothing, as the greyed Save does
				AnswerAfter(main, DialogResult.Cancel);
				// The Control modifier is set around the key event, since the handler reads the
				// modifier state as well as the key.
				PrintTests.CtrlKey(true);
				ProgramFixture.Call(main, "OnKeyDownMain", main, new KeyEventArgs(Keys.Control | Keys.S));
				PrintTests.CtrlKey(false);
				answering.Dispose();
				Assert.Equal(0, asked);

				main.mi_New_Click(null, EventArgs.Empty);
				Assert.True(workbench.Visible);
				Assert.True(Menu("mi_Print").Enabled);
				Assert.True(Menu("mi_AddPage").Enabled);
				Assert.True(Menu("mi_Save").Enabled);
			});
		}

		[Fact]
		public void ACancelledSaveAsKeepsTheChangedDocument()
		{
			program.OnUI(() =>
			{
				program.NewDocumentWithLabels(1);
				LabelSettings.Instance().LastOpenedDir = Folder;
				// Yes to saving the changes, then Cancel in the Save As dialog
				program.Answer(DialogResult.Yes, () => AnswerAfter(main, DialogResult.Cancel));
				main.mi_New_Click(null, EventArgs.Empty);
				answering.Dispose();
				Assert.Single(Doc.GetLabels());
				Assert.True(Doc.IsDirty);
			});
		}

		[Fact]
		public void ExitAsksToSaveAChangedDocument()
		{
			program.OnUI(() =>
			{
				program.NewDocumentWithLabels(1);
				Answer(DialogResult.Cancel);
				// Cancel to the save question stops the exit, so the window stays open with its
				// label.
				main.mi_Exit_Click(null, EventArgs.Empty);
				Assert.Equal(1, asked);
				Assert.True(main.Visible);
				Assert.Single(Doc.GetLabels());
			});
		}

		[Fact]
		public void PagesAreAddedVisitedTypedAndDeleted()
		{
			program.OnUI(() =>
			{
				main.CreateNewDocument();
				main.OnAddPage(null, EventArgs.Empty);
				main.OnAddPage(null, EventArgs.Empty);
				Assert.Equal(3, Doc.GetPageCount());
				// A new page becomes the current one, so after two additions the current position
				// is 2, the last of three.
				Assert.Equal(2, Doc.GetCurrentPagePos());
				main.OnFirstPage(null, EventArgs.Empty);
				Assert.Equal(0, Doc.GetCurrentPagePos());
				main.OnNextPage(null, EventArgs.Empty);
				Assert.Equal(1, Doc.GetCurrentPagePos());
				main.OnPrevPage(null, EventArgs.Empty);
				Assert.Equal(0, Doc.GetCurrentPagePos());
				main.OnLastPage(null, EventArgs.Empty);
				Assert.Equal(2, Doc.GetCurrentPagePos());
				Key(Keys.PageUp);
				Assert.Equal(1, Doc.GetCurrentPagePos());
				Key(Keys.PageDown);
				Assert.Equal(2, Doc.GetCurrentPagePos());

				PageCtrl pageCtrl = ProgramFixture.Get<PageCtrl>(main, "pageCtrl");
				TextBox box = ProgramFixture.Get<TextBox>(pageCtrl, "ignore_tbPages");
				// The page box shows the current page number followed by a space.
				Assert.StartsWith("3 ", box.Text);
				foreach (int page in new int[] { 1, 3, 2 })
				{
					// Typing a page number and pressing Enter goes to that page; the box counts
					// from 1, positions from 0.
					box.Text = page.ToString();
					ProgramFixture.Call(pageCtrl, "tbPages_OnKeyDown", box, new KeyEventArgs(Keys.Enter));
					Assert.Equal(page - 1, Doc.GetCurrentPagePos());
					Assert.StartsWith(page + " ", box.Text);
				}

				// The loop ends on page 2; deleting it leaves two pages with the first current.
				main.OnDeletePage(null, EventArgs.Empty);
				Assert.Equal(2, Doc.GetPageCount());
				Assert.Equal(0, Doc.GetCurrentPagePos());
				// a page removes itself, not the current page
				IPage second = Doc.GetPage(1);
				second.Remove();
				Assert.Equal(1, Doc.GetPageCount());
				Assert.False(Doc.GetPages().Contains(second));
				// a page of no document empties its lists
				IPage loose = new Page(second.GetPageFormat());
				loose.GetShapes().Add(ShapeToolBox.Instance().CreateRect(null, 10, 10, Point.Empty));
				// ClearAll runs on another task with a five-second limit, so the test fails rather
				// than blocks if it does not return.
				Assert.True(Task.Run(() => loose.ClearAll()).Wait(5000));
				Assert.Empty(loose.GetShapes());
			});
		}

		[Fact]
		public void UndoAndRedoTakeBackAddingMovingDeletingAndTyping()
		{
			program.OnUI(() =>
			{
				main.CreateNewDocument();
				ToolBarButton undoButton = ProgramFixture.Get<ToolBarButton>(main, "tt_btUndo");
				ToolBarButton redoButton = ProgramFixture.Get<ToolBarButton>(main, "tt_btRedo");
				// A new document has nothing to undo, so the Undo button and menu item start
				// disabled.
				Assert.False(undoButton.Enabled);
				Assert.False(Menu("mi_Undo").Enabled);
				main.AddLabel(ProgramFixture.Template(), false);
				Assert.True(undoButton.Enabled);
				Assert.True(Menu("mi_Undo").Enabled);
				Assert.False(redoButton.Enabled);

				program.ToolBar("tt_btUndo");
				Assert.Empty(Doc.GetLabels());
				Assert.True(redoButton.Enabled);
				Assert.True(Menu("mi_Redo").Enabled);
				main.mi_Redo_Click(null, EventArgs.Empty);
				// The label is read from the document again after each undo and redo rather than
				// through the old reference.
				ILabel label = (ILabel)Assert.Single(Doc.GetLabels());
				Assert.False(Menu("mi_Redo").Enabled);

				// moved with an arrow key
				Point at = label.Position;
				mouse.SelectLabels(new ArrayList { label });
				Key(Keys.Right);
				// One press of the Right arrow moves the selected label 10 model units to the
				// right.
				Assert.Equal(at.X + 10, ((ILabel)Doc.GetLabels()[0]).Position.X);
				main.OnUndo(null, EventArgs.Empty);
				label = (ILabel)Doc.GetLabels()[0];
				Assert.Equal(at, label.Position);

				// deleted
				mouse.SelectLabels(new ArrayList { label });
				main.OnDelete(null, EventArgs.Empty);
				Assert.Empty(Doc.GetLabels());
				main.mi_Undo_Click(null, EventArgs.Empty);
				label = (ILabel)Assert.Single(Doc.GetLabels());

				// typed into a text field
				IShape field = (IShape)label.GetShapes(false, false)[1];
				string old = Text(field);
				mouse.SelectShapes(new ArrayList { field });
				ProgramFixture.Call(main, "ShowProperties");
				TextProperties props = ProgramFixture.Get<TextProperties>(main, "textProperties");
				// The Text panel's enter handler runs before the text is set, as focusing the box
				// would do; typing into the box then changes the field's text.
				ProgramFixture.Call(props, "rtbText_OnEnter", props.rtbText, EventArgs.Empty);
				props.rtbText.Text = "neu";
				Assert.Equal("neu", Text(field));
				main.mi_Undo_Click(null, EventArgs.Empty);
				Assert.Equal(old, Text((IShape)((ILabel)Doc.GetLabels()[0]).GetShapes(false, false)[1]));
			});
		}

		[Fact]
		public void ANewChangeAfterAnUndoLeavesNothingToRedo()
		{
			program.OnUI(() =>
			{
				program.NewDocumentWithLabels(2);
				// The undo takes back the second label, leaving one label and a redo step; the
				// arrow key move must then clear that redo step.
				main.OnUndo(null, EventArgs.Empty);
				mouse.SelectLabels(Doc.GetLabels());
				UIToolBox.Instance().FireEvents();
				// moved with an arrow key: no selection or page change follows the change
				Key(Keys.Right);
				Assert.False(ProgramFixture.Get<ToolBarButton>(main, "tt_btRedo").Enabled);
			});
		}

		[Fact]
		public void TheEditMenuAndTheKeysOfferNoUndoOrRedoForANewDocument()
		{
			program.OnUI(() =>
			{
				main.CreateNewDocument();
				// The document is closed so the language switches below happen with no document
				// open.
				main.mi_Close_Click(null, EventArgs.Empty);
				// with no document a language switch leaves the Edit menu to be filled as at the start
				CatalogueTabsTests.SetLanguage(main, "english");
				CatalogueTabsTests.SetLanguage(main, "deutsch");
				main.mi_New_Click(null, EventArgs.Empty);
				Assert.False(Menu("mi_Undo").Enabled);
				Assert.False(Menu("mi_Redo").Enabled);
				// Ctrl+Z and Ctrl+Y do nothing, as the greyed entries do
				PrintTests.CtrlKey(true);
				Key(Keys.Control | Keys.Z);
				Key(Keys.Control | Keys.Y);
				PrintTests.CtrlKey(false);
				// With undo and redo greyed, the shortcuts leave the new document unchanged and
				// clean.
				Assert.False(Doc.IsDirty);
			});
		}

		[Fact]
		public void AfterAnUndoALabelOverflowingToTheNextPageGoesBelowItsFullRow()
		{
			program.OnUI(() =>
			{
				// until a label starts a second row on page 2, which the undo takes back
				main.CreateNewDocument();
				ILabel label;
				// Labels are added until one starts a new row on page 2, that is, until its Y
				// differs from the first label's Y on that page.
				do
				{
					label = main.AddLabel(ProgramFixture.Template(), false);
				}
				while (Doc.GetPageCount() == 1 || label.Position.Y == ((ILabel)Doc.GetPage(1).GetLabels()[0]).Position.Y);
				main.OnUndo(null, EventArgs.Empty);
				main.OnFirstPage(null, EventArgs.Empty);
				// Adding from the first page after the undo must place the label below page 2's
				// full row, not on top of its first label.
				label = main.AddLabel(ProgramFixture.Template(), false);
				Assert.NotEqual(((ILabel)Doc.GetPage(1).GetLabels()[0]).Position, label.Position);
			});
		}

		[Fact]
		public void AutoLayoutMovesWhatNoLongerFitsToTheNextPageAndDropsEmptyPages()
		{
			program.OnUI(() =>
			{
				// a full page, turned to landscape
				main.CreateNewDocument();
				// Labels are added until one spills onto a second page; the undo takes it back,
				// leaving page 1 exactly full.
				while (Doc.GetPageCount() == 1)
				{
					main.AddLabel(ProgramFixture.Template(), false);
				}
				main.OnUndo(null, EventArgs.Empty);
				IPage page = Doc.GetPage(0);
				int count = page.GetLabels().Count;
				// Turning the page to landscape means not all the labels fit; the page layout
				// moves the overflow to a new second page without losing labels and keeps each
				// remaining label within the page height.
				page.GetPageFormat().SetLandscape(true);
				Doc.SetCurrentPage(page);
				main.OnAutoLayoutPage(null, EventArgs.Empty);
				Assert.Equal(2, Doc.GetPageCount());
				Assert.Equal(count, Doc.GetLabels().Count);
				foreach (ILabel label in page.GetLabels())
				{
					Assert.True(label.GetBoundingRect().Bottom <= page.GetPageFormat().PageHeight);
				}

				// The extra page is empty, so laying out the whole document drops it and the count
				// goes back to two pages.
				main.OnAddPage(null, EventArgs.Empty);
				program.ToolBar("tt_btAutoLayoutDoc");
				Assert.Equal(2, Doc.GetPageCount());
				Assert.Equal(count, Doc.GetLabels().Count);
			});
		}
	}
}
