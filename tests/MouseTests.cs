/*
 * Drives UI_Main's private mouse, key and drag handlers on the shared program, always on the UI
 * thread through program.OnUI. ProgramFixture's Get and Call helpers reach the form's members by
 * name. Page points are turned into workbench pixels by Px. Mouse, Drag and Drop build the event
 * sequences a real user would send. The tests then read the results back from MouseHandling's
 * selection and catch state and from the document.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galrano.GraphicTools;
using Galrano.Interfaces;
using Galrano.UI_Label;
using Galrano.UI_Label.Controls;
using Galrano.UI_Utils.Controls;
using Galrano.Utils;
using Xunit;

namespace Galrano.Tests
{
	/// <summary>
	/// Editing on the page with the mouse and keys, through UI_Main's own handlers.
	/// </summary>
	[Collection("Program")]
	public class MouseTests
	{
		private readonly ProgramFixture program;
		/// <summary>
		/// Taken from the fixture in the constructor, so every test works on the same main form,
		/// workbench and mouse handling. Each test therefore starts a new document itself.
		/// </summary>
		private UI_Main main;
		private Workbench workbench;
		private MouseHandling mouse;

		public MouseTests(ProgramFixture program)
		{
			this.program = program;
			main = program.Main;
			workbench = ProgramFixture.Get<Workbench>(main, "workbench");
			mouse = ProgramFixture.Get<MouseHandling>(main, "mouseHandling");
		}

		/// <summary>
		/// The workbench pixel of a page point.
		/// </summary>
		private Point Px(Point pt)
		{
			// The pixel is the drawing offset, plus the scroll position, plus the page unit
			// converted to pixels and scaled by the zoom. If GetPixelX gives 40 at zoom 2 with
			// offset 10 and no scrolling, X is 10 + 0 + 80 = 90. The cast truncates only after
			// zooming.
			Point offset = (Point)ProgramFixture.Call(workbench, "GetDrawingOffset");
			DrawingTools tools = DrawingTools.Instance();
			return new Point(offset.X + workbench.AutoScrollPosition.X + (int)(tools.GetPixelX(pt.X) * workbench.GetZoom()),
				offset.Y + workbench.AutoScrollPosition.Y + (int)(tools.GetPixelY(pt.Y) * workbench.GetZoom()));
		}

		private void Mouse(string handler, MouseButtons button, Point px)
		{
			// The event is sent as if raised by the workbench, with one click and no wheel delta.
			ProgramFixture.Call(main, handler, workbench, new MouseEventArgs(button, 1, px.X, px.Y, 0));
		}

		private void Drag(Point from, Point to)
		{
			// A hover with no button comes first, so the handlers catch what lies under the
			// pointer before the press. A click is a Drag whose two points are the same.
			Mouse("OnMouseMove", MouseButtons.None, from);
			Mouse("OnMouseDown", MouseButtons.Left, from);
			Mouse("OnMouseMove", MouseButtons.Left, to);
			Mouse("OnMouseUp", MouseButtons.Left, to);
		}

		private static Point Center(Rectangle r)
		{
			// Integer division rounds down: a rectangle at (10, 20) sized 5 x 7 gives (12, 23).
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		[Fact]
		public void HoverCatchesAndAClickSelectsAShapeOrItsLabel()
		{
			program.OnUI(() =>
			{
				ILabel label = (ILabel)program.NewDocumentWithLabels(1)[0];
				IShape field = (IShape)label.GetShapes(false, false)[1];
				Point onField = Px(Center(field.GetBoundingRect()));
				Mouse("OnMouseMove", MouseButtons.None, onField);
				Assert.Same(field, mouse.GetCatchedShape());
				Assert.Same(label, mouse.GetCatchedLabel());
				Point mm = workbench.GetPoint_mm(onField);
				// The status bar must show the hovered point's x in the current unit, formatted as
				// the handler formats it.
				Assert.Contains(string.Format("x = {0} mm", UnitManager.Instance().GetUnitValueX(mm.X)),
					ProgramFixture.Get<StatusBarPanel>(main, "statusBarPanel2").Text);
				Drag(onField, onField);
				Assert.Equal(new object[] { field }, mouse.GetSelectedShapes().ToArray());
				Assert.Empty(mouse.GetSelectedLabels());

				// between the cutting edge and the product name below it only the label lies
				Rectangle edge = ((IShape)label.GetShapes(false, false)[0]).GetBoundingRect();
				Point between = Px(new Point(edge.X + 100, edge.Bottom + 25));
				Drag(between, between);
				Assert.Equal(new object[] { label }, mouse.GetSelectedLabels().ToArray());
				Assert.Empty(mouse.GetSelectedShapes());
				// After a click on empty label area, the mouse goes back to catching.
				Assert.Equal(MouseMode.Catch, mouse.mode);
			});
		}

		[Fact]
		public void ARubberBandSelectsTheLabelsInsideIt()
		{
			program.OnUI(() =>
			{
				ArrayList labels = program.NewDocumentWithLabels(2);
				Rectangle second = ((ILabel)labels[1]).GetBoundingRect();
				// The band is drawn backwards, from beyond the second label's bottom right to just
				// above and left of the page origin, so it encloses both labels.
				Drag(Px(new Point(second.Right + 50, second.Bottom + 50)), Px(new Point(-20, -20)));
				Assert.Equal(labels.ToArray(), mouse.GetSelectedLabels().ToArray());

				// a band round the second label only
				Drag(Px(new Point(second.Right + 50, second.Bottom + 50)), Px(new Point(second.X - 5, -20)));
				Assert.Equal(new object[] { labels[1] }, mouse.GetSelectedLabels().ToArray());
			});
		}

		[Fact]
		public void TheSelectionMovesWithTheMouseAndTheArrowKeys()
		{
			program.OnUI(() =>
			{
				ILabel label = (ILabel)program.NewDocumentWithLabels(1)[0];
				Rectangle edge = ((IShape)label.GetShapes(false, false)[0]).GetBoundingRect();
				Point position = label.Position;
				Point from = Px(new Point(edge.X + 100, edge.Bottom + 25));
				Point to = new Point(from.X + 40, from.Y + 30);
				Drag(from, to);
				// The move is measured in page units between the two pixels, so rounding at the
				// current zoom is part of the expected value.
				Point moved = workbench.GetPoint_mm(to) - (Size)workbench.GetPoint_mm(from);
				Assert.Equal(position + (Size)moved, label.Position);
				Assert.Equal(edge.Location + (Size)moved, ((IShape)label.GetShapes(false, false)[0]).GetBoundingRect().Location);

				position = label.Position;
				ProgramFixture.Call(main, "OnKeyDownWorkbench", workbench, new KeyEventArgs(Keys.Right));
				ProgramFixture.Call(main, "OnKeyDownWorkbench", workbench, new KeyEventArgs(Keys.Down));
				// Each arrow key moves the selected label 10 page units in its direction.
				Assert.Equal(new Point(position.X + 10, position.Y + 10), label.Position);

				// two read-only shapes of the unselected label move it once
				mouse.ClearAll();
				foreach (IShape shape in label.GetShapes(false, false))
				{
					shape.IsReadOnly = true;
					mouse.SelectShape(shape);
				}
				position = label.Position;
				from = Px(Center(((IShape)label.GetShapes(false, false)[1]).GetBoundingRect()));
				to = new Point(from.X + 40, from.Y + 30);
				Drag(from, to);
				// Both shapes belong to one label, so the label moves by the drag distance only
				// once, not once per shape.
				Assert.Equal(position + (Size)workbench.GetPoint_mm(to) - (Size)workbench.GetPoint_mm(from), label.Position);
			});
		}

		[Theory]
		// handle index as ShapeToolBox numbers them, the drag in pixels, which edges move
		[InlineData(3, 20, true, false)]
		[InlineData(4, 20, false, true)]
		[InlineData(1, 0, false, false)]
		public void AHandleMovesItsOwnEdge(int handle, int dx, bool leftMoves, bool rightMoves)
		{
			program.OnUI(() =>
			{
				// The inserted text field ends up selected, which is where the next line finds it.
				main.CreateNewDocument();
				ProgramFixture.Call(main, "InsertTextField");
				IShape field = (IShape)mouse.GetSelectedShapes()[0];
				Rectangle before = field.GetBoundingRect();
				Rectangle area = before;
				// The handles are taken from the bounding rect grown by FrameSize on every side.
				area.Inflate(DrawingTools.Instance().FrameSize, DrawingTools.Instance().FrameSize);
				Point grip = Px(Center(ShapeToolBox.GetResizerHandles(field, area, 18)[handle]));
				// Every case drags 20 pixels down and dx sideways. The data pairs a handle with
				// the edges its sideways move may change.
				Drag(grip, new Point(grip.X + dx, grip.Y + 20));
				Rectangle after = field.GetBoundingRect();
				Assert.Equal(leftMoves, after.Left != before.Left);
				Assert.Equal(rightMoves, after.Right != before.Right);
				// the top handle moves the top edge only
				Assert.Equal(handle == 1, after.Top != before.Top);
				// None of the three handles may move the bottom edge.
				Assert.Equal(before.Bottom, after.Bottom);
			});
		}

		[Fact]
		public void TheCustomPanelFollowsADropAResizeTheKeysAndAutoSize()
		{
			program.OnUI(() =>
			{
				IShape field = (IShape)((ILabel)program.NewDocumentWithLabels(1)[0]).GetShapes(false, false)[1];
				IShape symbol = ShapeToolBox.Instance().CreateSymbol(Path.Combine(ProgramFixture.SymbolDir, "Gefahrstoffe", "red.png"), new Point(-1, -1));
				CustomProperties panel = ProgramFixture.Get<CustomProperties>(main, "customProperties");
				Control.ControlCollection shown = ProgramFixture.Get<Panel>(main, "propPanelTop").Controls;
				TextProperties text = ProgramFixture.Get<TextProperties>(main, "textProperties");
				mouse.SelectShape(field);
				ProgramFixture.Call(main, "ShowProperties");
				Assert.Contains(text, shown.Cast<Control>());
				// The symbol is dropped 100 units right of and 5 below the field's corner, inside
				// the field.
				Drop(symbol, new Point(field.GetBoundingRect().X + 100, field.GetBoundingRect().Y + 5));
				// in the field it is no longer selected, and the panels of the field go too
				Assert.DoesNotContain(panel, shown.Cast<Control>());
				Assert.DoesNotContain(text, shown.Cast<Control>());
				mouse.SelectShape(symbol);
				UIToolBox.Instance().FireEvents();
				// Reads the four boxes, refills them from the symbol and compares. Any difference
				// means the panel did not already show the symbol's current size and position.
				Action showsSymbol = () =>
				{
					string[] boxes = { "tbWidth", "tbHeight", "tbX", "tbY" };
					string[] texts = boxes.Select(b => ProgramFixture.Get<TextBox>(panel, b).Text).ToArray();
					panel.SetProperties(symbol);
					Assert.Equal(boxes.Select(b => ProgramFixture.Get<TextBox>(panel, b).Text), texts);
				};
				Rectangle area = symbol.GetBoundingRect();
				area.Inflate(DrawingTools.Instance().FrameSize, DrawingTools.Instance().FrameSize);
				// Handle 4 moves the right edge, as the theory above asserts, so this drag widens
				// the symbol.
				Point grip = Px(Center(ShapeToolBox.GetResizerHandles(symbol, area, 18)[4]));
				Drag(grip, new Point(grip.X + 20, grip.Y));
				showsSymbol();
				ProgramFixture.Call(main, "OnKeyDownWorkbench", workbench, new KeyEventArgs(Keys.Down));
				showsSymbol();
				main.mi_AutoSizeCustomShape_Click(null, System.EventArgs.Empty);
				showsSymbol();
				Assert.Contains(panel, shown.Cast<Control>());
			});
		}

		[Fact]
		public void TheHandToolPansThePage()
		{
			program.OnUI(() =>
			{
				main.CreateNewDocument();
				workbench.AutoScrollPosition = new Point(0, 0);
				main.mi_ZoomMove_Click(null, System.EventArgs.Empty);
				// The drag moves the pointer 40 right and 30 down.
				Drag(new Point(100, 100), new Point(140, 130));
				// The scroll position follows the drag by exactly the pointer's distance.
				Assert.Equal(new Point(-40, -30), workbench.AutoScrollPosition);
				// Hand mode ends after one drag.
				Assert.False(workbench.BHandMode);
			});
		}

		[Fact]
		public void ACatalogueLabelAndASymbolAreAddedWhereTheyAreDropped()
		{
			program.OnUI(() =>
			{
				main.CreateNewDocument();
				ILabel template = ProgramFixture.Template(1);
				ILabel label = (ILabel)Drop(template, new Point(300, 400));
				// The expected corner is the dropped pixel converted back to page units, so any
				// pixel rounding is included.
				Point dropped = workbench.GetPoint_mm(Px(new Point(300, 400)));
				Assert.Equal(dropped, label.GetBoundingRect().Location);
				Assert.Single(UIToolBox.Instance().GetDocument().GetLabels());

				// the symbol as the symbol bar starts its drag
				ComboBox library = ProgramFixture.Get<ComboBox>(main, "cbSymbols");
				library.SelectedItem = null;
				library.SelectedItem = "Gefahrstoffe";
				ToolBar bar = ProgramFixture.Get<ToolBar>(main, "ignore_tbSymbols");
				Assert.Equal("Rot", bar.Buttons[0].ToolTipText);
				IShape symbol = ShapeToolBox.Instance().CreateSymbol(((Galrano.UI_Utils.SymbolInfo)bar.Buttons[0].Tag).Path, new Point(-1, -1));
				// the picture's 40 x 20 pixels at 96 dpi
				Assert.Equal(new Size(106, 53), symbol.GetBoundingRect().Size);
				Assert.Same(symbol, Drop(symbol, new Point(600, 700)));
				Assert.Equal(workbench.GetPoint_mm(Px(new Point(600, 700))), symbol.GetBoundingRect().Location);
				Assert.Contains(symbol, UIToolBox.Instance().GetDocument().GetCurrentPage().GetShapes().ToArray());

				// a drag that leaves the page again takes its label away
				DragEventArgs enter = Event(template, new Point(100, 100));
				ProgramFixture.Call(main, "workbench_OnDragEnter", workbench, enter);
				Assert.Equal(DragDropEffects.Copy, enter.Effect);
				// Entering already adds a copy of the template to the document, before any drop.
				Assert.Equal(2, UIToolBox.Instance().GetDocument().GetLabels().Count);
				ProgramFixture.Call(main, "workbench_OnDragLeave", workbench, System.EventArgs.Empty);
				// Leaving removes that copy and leaves the earlier dropped label where it was.
				Assert.Single(UIToolBox.Instance().GetDocument().GetLabels());
				Assert.Equal(dropped, label.GetBoundingRect().Location);
			});
		}

		[Fact]
		public void AddCopiesAChosenImageIntoTheCustomSymbols()
		{
			string image = ShapeFileTests.TempFile("own.png");
			// A blank 30 x 30 PNG is enough as the chosen image.
			new Bitmap(30, 30).Save(image, ImageFormat.Png);
			program.OnUI(() =>
			{
				// This must be queued before the click, because bt_Add_Click opens the modal
				// dialog and does not return until it closes.
				ChooseInFileDialog(image);
				ProgramFixture.Call(main, "bt_Add_Click", main, System.EventArgs.Empty);
				Assert.True(File.Exists(Path.Combine(ProgramFixture.SymbolDir, "Benutzer", "own.png")));
				ToolBar bar = ProgramFixture.Get<ToolBar>(main, "ignore_tbSymbols");
				// The added image becomes the last button of the symbol bar.
				Assert.EndsWith("own.png", ((Galrano.UI_Utils.SymbolInfo)bar.Buttons[bar.Buttons.Count - 1].Tag).Path);
			});
		}

		/// <summary>
		/// Once Mono's open dialog is up, types the file into it and opens it.
		/// </summary>
		private void ChooseInFileDialog(string file)
		{
			// BeginInvoke posts to the UI message loop, which the modal dialog keeps pumping. This
			// code therefore runs while the dialog is up.
			main.BeginInvoke(new MethodInvoker(() =>
			{
				foreach (Form form in Application.OpenForms)
				{
					foreach (Control control in form.Controls)
					{
						// The dialog is found as a visible form other than the main one that holds
						// an editable drop-down combo box. The file name is typed into that box.
						if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown && form.Visible && form != main)
						{
							control.Text = file;
							((Button)form.AcceptButton).PerformClick();
							return;
						}
					}
				}
				// No such form yet, so the search posts itself again and retries on a later
				// message.
				ChooseInFileDialog(file);
			}));
		}

		private DragEventArgs Event(object data, Point mm)
		{
			Point screen = workbench.PointToScreen(Px(mm));
			// DragEventArgs carries screen coordinates, so the page point goes through Px and
			// PointToScreen. The event offers copy or move, with no key state and no effect set
			// yet.
			return new DragEventArgs(new DataObject(data), 0, screen.X, screen.Y, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
		}

		/// <summary>
		/// Drags the data onto the page and drops it at the page point; returns what was added.
		/// </summary>
		private object Drop(object data, Point mm)
		{
			ProgramFixture.Call(main, "workbench_OnDragEnter", workbench, Event(data, mm));
			// The enter handler has already added and selected the object. A label is read first,
			// otherwise the first selected shape.
			object added = mouse.GetSelectedLabels().Count > 0 ? mouse.GetSelectedLabels()[0] : mouse.GetSelectedShapes()[0];
			ProgramFixture.Call(main, "workbench_OnDragOver", workbench, Event(data, mm));
			// Over and drop are sent at the same point as enter, so the object stays where
			// entering placed it.
			ProgramFixture.Call(main, "workbench_OnDrop", workbench, Event(data, mm));
			return added;
		}
	}
}
