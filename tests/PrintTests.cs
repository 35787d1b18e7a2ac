/*
 * Drives page setup, print preview, printing and printer adjustment through UI_Main's handlers on
 * the program's UI thread, and reads printed pages back with pdftotext from the PDF files the
 * printer leaves in PdfDir. Dialogs open modally, so each test arms a polling timer through When,
 * OnDialog, Answer or InPrintDialog before the call that opens the dialog. That timer ticks inside
 * the dialog's message loop, fills the dialog in and closes it. PrintedText waits for a PDF no
 * older than a start time taken with Now and deletes it once read, which keeps successive prints
 * in one test apart. Dispose switches text positions off and starts an empty document for the
 * tests that follow.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Galrano.GraphicTools;
using Galrano.Interfaces;
using Galrano.Label_Utils;
using Galrano.UI_Label;
using Galrano.UI_Label.Controls;
using Galrano.UI_Utils.Controls;
using Galrano.Utils;
using Xunit;

namespace Galrano.Tests
{
	/// <summary>
	/// Page setup, preview, print and printer adjustment through UI_Main's handlers, on the
	/// CUPS-PDF printer that .ci/run sets up; printed pages are read back from the PDF it writes.
	/// </summary>
	[Collection("Program")]
	public class PrintTests : IDisposable
	{
		/// <summary>
		/// The folder in the user's home where the printer writes its PDF files; the print tests
		/// create it before printing.
		/// </summary>
		private static readonly string PdfDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
		private readonly ProgramFixture program;
		private UI_Main main;
		private Workbench workbench;

		public PrintTests(ProgramFixture program)
		{
			this.program = program;
			main = program.Main;
			// The private workbench field is read by reflection; the print dialog and page format
			// are taken from it.
			workbench = ProgramFixture.Get<Workbench>(main, "workbench");
		}

		/// <summary>
		/// A new document of one page per text, each with a label whose (read-only) text field
		/// holds the text, and text positions switched on.
		/// </summary>
		private void NewDocument(params string[] pageTexts)
		{
			main.CreateNewDocument();
			// The template's shape at index 1 is cast to the text field that gets the page's text.
			ILabel template = ProgramFixture.Template();
			for (int i = 0; i < pageTexts.Length; i++)
			{
				if (i > 0)
				{
					// CreateNewDocument leaves one page, so pages are added only from the second
					// text on.
					main.OnAddPage(null, EventArgs.Empty);
				}
				ILabel label = main.AddLabel(template, false);
				TextField field = (TextField)label.GetShapes(false, false)[1];
				field.Text = pageTexts[i];
				field.IsReadOnly = true;
			}
			// Switched on so that the print and preview tests can check that text positions are
			// left out of the output and are on again afterwards.
			main.DrawTextPositions(true);
		}

		/// <summary>
		/// Once find gives a shown form, acts on it; the action closes it.
		/// </summary>
		private void When(Func<Form> find, Action<Form> action)
		{
			// A Windows Forms timer ticks on the UI thread, also while a modal dialog runs its own
			// message loop, so it must be started before the call that shows the dialog; it polls
			// every 20 ms.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 20 };
			timer.Tick += delegate
			{
				Form form = find();
				if (form != null && form.Visible)
				{
					// Disposed before acting, so the action runs only once even if the form stays
					// open through later ticks.
					timer.Dispose();
					action(form);
				}
			};
			timer.Start();
		}

		private void OnDialog<T>(Action<T> action) where T : Form
		{
			// The last open form of type T is the one opened most recently.
			When(() => Application.OpenForms.OfType<T>().LastOrDefault(), f => action((T)f));
		}

		/// <summary>
		/// Answers the next message box.
		/// </summary>
		private void Answer(DialogResult answer)
		{
			// The message box form is matched by its type name; setting DialogResult on a modal
			// form closes it with that result.
			When(() => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "MessageBoxForm"), f => f.DialogResult = answer);
		}

		private void ToolBarButton(int index)
		{
			ToolBar bar = ProgramFixture.Get<ToolBar>(main, "ignore_mainToolBar");
			// Buttons are picked by position: in the tests below index 5 prints and index 4 opens
			// the preview.
			ProgramFixture.Call(main, "mainToolBarClick", bar, new ToolBarButtonClickEventArgs(bar.Buttons[index]));
		}

		/// <summary>
		/// Holds the control key (VK_CONTROL) down as far as Mono's keyboard state, which
		/// Control.ModifierKeys reads, goes.
		/// </summary>
		internal static void CtrlKey(bool down)
		{
			object keyboard = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			((byte[])Field(keyboard, "key_state_table"))[0x11] = (byte)(down ? 0x80 : 0);
		}

		private static object Field(object target, string name)
		{
			// Finds only non-public instance fields declared on the object's own type.
			return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>
		/// Fills Mono's print dialog (no range: all pages) and prints.
		/// </summary>
		private void InPrintDialog(int from, int to, int copies)
		{
			PrintDialog dialog = ProgramFixture.Get<PrintDialog>(workbench, "printDialog");
			// The form is reached through the dialog's accept button; the null-conditional call
			// covers a button that does not exist yet.
			When(() => ((Button)Field(dialog, "accept_button"))?.FindForm(), form =>
			{
				// A from of zero keeps the dialog's default of all pages; otherwise the page range
				// is entered.
				if (from > 0)
				{
					((RadioButton)Field(dialog, "radio_pages")).Checked = true;
					((TextBox)Field(dialog, "txtFrom")).Text = from.ToString();
					((TextBox)Field(dialog, "txtTo")).Text = to.ToString();
				}
				((NumericUpDown)Field(dialog, "updown_copies")).Value = copies;
				((Button)Field(dialog, "accept_button")).PerformClick();
			});
		}

		/// <summary>
		/// The text of each page of the PDF that the printer writes after start.
		/// </summary>
		private static string[] PrintedPages(DateTime start)
		{
			// Worked: pdftotext ends each page with a form feed, so three pages split into four
			// parts, and the empty part after the last feed is dropped.
			string[] pages = PrintedText(start, "-layout").Split('\f');
			return pages.Take(pages.Length - 1).Select(p => p.Trim()).ToArray();
		}

		private static string PrintedText(DateTime start, string options)
		{
			// Up to 600 tries 100 ms apart, about one minute.
			for (int i = 0; i < 600; i++)
			{
				// Only a PDF written at or after start counts, so the output of an earlier print
				// is not read.
				FileInfo pdf = new DirectoryInfo(PdfDir).GetFiles("*.pdf").Where(f => f.LastWriteTimeUtc >= start).FirstOrDefault();
				if (pdf != null)
				{
					string text = Run("pdftotext", options + " \"" + pdf.FullName + "\" -");
					// A nonzero exit of pdftotext gives null, and the loop tries again after the
					// pause.
					if (text != null)
					{
						// Deleting the PDF keeps the next call from reading it again.
						pdf.Delete();
						return text;
					}
				}
				Thread.Sleep(100);
			}
			throw new TimeoutException("no PDF in " + PdfDir);
		}

		/// <summary>
		/// Where the word stands in the PDF the printer writes after start, in points from the top
		/// left corner.
		/// </summary>
		private static PointF PrintedAt(DateTime start, string word)
		{
			string html = PrintedText(start, "-bbox");
			// The -bbox output gives each word as an element with xMin and yMin attributes before
			// its text; the word goes into the pattern unescaped, so it must hold no regex
			// characters.
			Match m = Regex.Match(html, "xMin=\"([0-9.]+)\" yMin=\"([0-9.]+)\"[^>]*>" + word + "<");
			Assert.True(m.Success, html);
			// Parsed with the invariant culture, since the coordinates use a point as the decimal
			// separator.
			return new PointF(float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture));
		}

		private void Print()
		{
			program.OnUI(() =>
			{
				// The dialog filler is armed before the menu handler opens the print dialog.
				InPrintDialog(0, 0, 1);
				main.mi_Print_Click(null, EventArgs.Empty);
			});
		}

		private static string Run(string tool, string args)
		{
			Process p = Process.Start(new ProcessStartInfo(tool, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
			// Standard output is read to its end before waiting, so a full pipe cannot stall the
			// tool.
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			// Any nonzero exit code becomes null, which PrintedText treats as not ready.
			return p.ExitCode == 0 ? output : null;
		}

		/// <summary>
		/// Worked: a start of 12:00:00.7 becomes 11:59:59.7, so a PDF stamped 12:00:00 still counts
		/// as written after it.
		/// </summary>
		private static DateTime Now()
		{
			// file times have whole seconds on some file systems
			return DateTime.UtcNow.AddSeconds(-1);
		}

		[Fact]
		public void PrintSendsAllPagesARangeAndCopiesWithoutTextPositions()
		{
			Directory.CreateDirectory(PdfDir);
			DateTime start = Now();
			program.OnUI(() =>
			{
				NewDocument("EINS", "ZWEI", "DREI");
				InPrintDialog(0, 0, 1);
				// Ctrl is set in the keyboard state only for the duration of the Ctrl+P key event.
				CtrlKey(true);
				ProgramFixture.Call(main, "OnKeyDownMain", main, new KeyEventArgs(Keys.Control | Keys.P));
				CtrlKey(false);
			});
			// All three pages come out in order, one copy each.
			Assert.Equal(new[] { "EINS", "ZWEI", "DREI" }, PrintedPages(start));

			start = Now();
			program.OnUI(() =>
			{
				// Worked: pages 2 to 3 in two copies give ZWEI, DREI, ZWEI, DREI.
				InPrintDialog(2, 3, 2);
				ToolBarButton(5);
				// Text positions are on again after printing.
				Assert.True(ShapeToolBox.Instance().GetDrawTextPos());
			});
			Assert.Equal(new[] { "ZWEI", "DREI", "ZWEI", "DREI" }, PrintedPages(start));
		}

		[Fact]
		public void PageSetupChangesThePageAndMovesItsContentWithTheMargins()
		{
			program.OnUI(() =>
			{
				// page 1 of two shown: the labels of page 2 stay
				NewDocument("EINS", "ZWEI");
				// Shows page 1, so the setup acts on that page.
				UIToolBox.Instance().GetDocument().FirstPage();
				ILabel label = (ILabel)UIToolBox.Instance().GetDocument().GetLabels()[0];
				Point at = label.GetBoundingRect().Location;
				ILabel other = (ILabel)UIToolBox.Instance().GetDocument().GetLabels()[1];
				Point otherAt = other.GetBoundingRect().Location;
				IShape name = (IShape)UIToolBox.Instance().GetDocument().GetCurrentPage().GetShapes()[0];
				Point nameAt = name.GetBoundingRect().Location;
				// a label at the right edge keeps its place across
				ILabel right = main.AddLabel(ProgramFixture.Template(), false);
				// Pushes the new label toward the right of the page.
				right.Move(2000 - right.GetBoundingRect().Right, 0, Size.Empty);
				IShape rightEdge = (IShape)right.GetShapes(false, false)[0];
				Point rightAt = right.GetBoundingRect().Location, rightEdgeAt = rightEdge.GetBoundingRect().Location;
				IPageBorder border = workbench.GetPageFormat().PageBorder;
				Point margins = new Point(border.Left, border.Top);
				// The dialog's margin fields show the border divided by ten, so adding 20 and 10
				// raises the left and top border by 200 and 100.
				OnDialog<MyPageSetup>(dialog =>
				{
					ComboBox sizes = (ComboBox)Field(dialog, "cbPaperSize");
					// A5 is chosen by its paper name from the dialog's list of sizes.
					sizes.SelectedItem = sizes.Items.Cast<MyPaperSize>().First(p => p.PaperSize.PaperName == "A5");
					((NumericUpDown)Field(dialog, "tbMarginL")).Value = margins.X / 10 + 20;
					((NumericUpDown)Field(dialog, "tbMarginT")).Value = margins.Y / 10 + 10;
					((RadioButton)Field(dialog, "rb_Landscape")).Checked = true;
					((Button)Field(dialog, "bt_OK")).PerformClick();
				});
				// The handler opens the setup dialog, and the filler armed above closes it through
				// OK.
				main.mi_PageSetup_Click(null, EventArgs.Empty);

				IPageFormat format = UIToolBox.Instance().GetDocument().GetCurrentPage().GetPageFormat();
				Assert.Same(format, workbench.GetPageFormat());
				// Worked: A5 turned to landscape gives 2100 by 1480, in the same units as A4's
				// 2100 by 2970.
				Assert.Equal(new Size(2100, 1480), format.GetPageSize());
				Assert.True(format.IsLandscape());
				Assert.Equal(new Point(margins.X + 200, margins.Y + 100), new Point(format.PageBorder.Left, format.PageBorder.Top));
				// The page rectangle's width is 2100 converted to pixels by DrawingTools.
				Assert.Equal(DrawingTools.Instance().GetPixelX(2100), format.Rect.Width);
				// Content on the shown page moves by the change of the margins, (200, 100).
				Assert.Equal(new Point(at.X + 200, at.Y + 100), label.GetBoundingRect().Location);
				Assert.Equal(new Point(nameAt.X + 200, nameAt.Y + 100), name.GetBoundingRect().Location);
				// The label on page 2 keeps its place.
				Assert.Equal(otherAt, other.GetBoundingRect().Location);
				// The label at the right edge and its first shape move down by 100 only.
				Assert.Equal(new Point(rightAt.X, rightAt.Y + 100), right.GetBoundingRect().Location);
				Assert.Equal(new Point(rightEdgeAt.X, rightEdgeAt.Y + 100), rightEdge.GetBoundingRect().Location);
				IPageBorder second = UIToolBox.Instance().GetDocument().GetPage(1).GetPageFormat().PageBorder;
				// Page 2 keeps the old margins.
				Assert.Equal(margins, new Point(second.Left, second.Top));
			});
		}

		[Fact]
		public void PreviewShowsEveryPageWithoutTextPositions()
		{
			Bitmap[] pages = null;
			program.OnUI(() =>
			{
				NewDocument("EINS", "ZWEI");
				OnDialog<PrintPreviewDialog>(dialog =>
				{
					PrintPreviewControl control = dialog.PrintPreviewControl;
					control.InvalidatePreview();
					// GeneratePreview is non-public, so it is called by reflection after the
					// preview has been invalidated.
					control.GetType().GetMethod("GeneratePreview", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, null);
					// Each page image is copied into a new Bitmap, so the test keeps its own copy
					// after the dialog closes.
					pages = ((PreviewPageInfo[])Field(control, "page_infos")).Select(i => new Bitmap(i.Image)).ToArray();
					dialog.Close();
				});
				// Toolbar button 4 opens the preview dialog, which the armed handler closes.
				ToolBarButton(4);
				Assert.True(ShapeToolBox.Instance().GetDrawTextPos());
			});
			Assert.Equal(2, pages.Length);
			foreach (Bitmap page in pages)
			{
				// Every pixel of the page, row by row.
				Color[] pixels = Enumerable.Range(0, page.Width * page.Height).Select(i => page.GetPixel(i % page.Width, i / page.Width)).ToArray();
				// A dark pixel shows that text was drawn; the next check allows no strongly red
				// pixel.
				Assert.Contains(pixels, c => c.R < 100 && c.G < 100 && c.B < 100);
				Assert.DoesNotContain(pixels, c => c.R > 200 && c.G < 100 && c.B < 100);
			}
		}

		[Fact]
		public void PrinterAdjustmentIsResetAppliedAndShiftsEveryPrint()
		{
			Directory.CreateDirectory(PdfDir);
			string[] shown = null;
			program.OnUI(() =>
			{
				OnDialog<PrinterAdjustmentDlg>(dialog =>
				{
					((Button)Field(dialog, "bt_Reset")).PerformClick();
					// Read after the reset, while the dialog is still open.
					shown = new[] { ((TextBox)Field(dialog, "ignore_tb_Hor")).Text, ((TextBox)Field(dialog, "ignore_tb_Ver")).Text };
					dialog.Close();
				});
				main.mi_PrinterAdjustment_Click(null, EventArgs.Empty);
				NewDocument("EINS");
			});
			// The settings singleton holds the adjustment values that the dialog sets.
			PrinterDivergence div = LabelSettings.Instance().PrinterDiv;
			Assert.Equal(new[] { "0", "0" }, shown);
			// The reset leaves both offsets at zero before the reference print.
			Assert.Equal(new[] { 0f, 0f }, new[] { div.DivLeft, div.DivTop });
			DateTime start = Now();
			Print();
			// The word's place with no adjustment, used as the reference for the shift.
			PointF plain = PrintedAt(start, "EINS");

			start = Now();
			program.OnUI(() =>
			{
				OnDialog<PrinterAdjustmentDlg>(dialog =>
				{
					((NumericUpDown)Field(dialog, "ignore_tbUnitLeft")).Value = 1.5m;
					((NumericUpDown)Field(dialog, "ignore_tbUnitTop")).Value = -2m;
					// Armed before Apply, so the message box that follows is answered No.
					Answer(DialogResult.No);
					((Button)Field(dialog, "bt_Apply")).PerformClick();
					shown = new[] { ((TextBox)Field(dialog, "ignore_tb_Hor")).Text, ((TextBox)Field(dialog, "ignore_tb_Ver")).Text };
					// Armed before the adjustment page is printed: one message box gets OK and the
					// print dialog is filled in.
					Answer(DialogResult.OK);
					InPrintDialog(0, 0, 1);
					((Button)Field(dialog, "bt_PrintAdjustPage")).PerformClick();
					dialog.Close();
				});
				main.mi_PrinterAdjustment_Click(null, EventArgs.Empty);
			});
			Assert.Equal(new[] { "1.5", "-2" }, shown);
			// Worked: the dialog takes millimetres and the settings hold ten times the value, so
			// 1.5 and −2 become 15 and −20.
			Assert.Equal(new[] { 15f, -20f }, new[] { div.DivLeft, div.DivTop });
			string[] adjustment = PrintedPages(start);
			Assert.Single(adjustment);
			// The single printed page is the adjustment page with its instructions.
			Assert.Contains("Druckerjustierung", adjustment[0]);
			Assert.Contains("Messen Sie den Abstand", adjustment[0]);

			start = Now();
			Print();
			PointF shifted = PrintedAt(start, "EINS");
			// 1.5 mm to the right and 2 mm down, in points
			Assert.Equal(4.25, shifted.X - plain.X, 0);
			// 2 mm is 2 × 72 / 25.4 ≈ 5.67 points.
			Assert.Equal(5.67, shifted.Y - plain.Y, 0);
		}

		/// <summary>
		/// The program's other tests expect an empty document without text positions.
		/// </summary>
		public void Dispose()
		{
			program.OnUI(() =>
			{
				// Text positions go off first, then a new empty document replaces the test's one.
				main.DrawTextPositions(false);
				main.CreateNewDocument();
			});
		}
	}
}
