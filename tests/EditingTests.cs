/*
 * Exercises editing commands through UI_Main and its property panels on the shared program's UI
 * thread. The commands covered are copy, paste, delete, append, align, typing, key navigation,
 * fonts, colours, cutting edges, custom sizes, layers and zoom. Select clears the selection and
 * picks an item, and FireEvents then lets menus, toolbar buttons and panels follow the new
 * selection. Menu items are found by their names. Private handlers are called by name through the
 * fixture. Colour dialogs are answered by a queued lookup that retries until the dialog is up.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Galrano.Interfaces;
using Galrano.UI_Label;
using Galrano.UI_Label.Controls;
using Galrano.UI_Utils;
using Galrano.UI_Utils.Controls;
using Galrano.Utils;
using Xunit;

namespace Galrano.Tests
{
	/// <summary>
	/// Editing commands, property panels and zoom, through UI_Main's menu, toolbar and key
	/// handlers and the panels' own controls.
	/// </summary>
	[Collection("Program")]
	public class EditingTests
	{
		private readonly ProgramFixture program;
		private UI_Main main;
		private Workbench workbench;
		private MouseHandling mouse;

		public EditingTests(ProgramFixture program)
		{
			this.program = program;
			main = program.Main;
			workbench = ProgramFixture.Get<Workbench>(main, "workbench");
			mouse = ProgramFixture.Get<MouseHandling>(main, "mouseHandling");
		}

		private IDocument Doc
		{
			// The document is taken from UIToolBox, the same source the UI handlers read.
			get { return UIToolBox.Instance().GetDocument(); }
		}

		/// <summary>
		/// Selects as a click does and lets the program answer the selection.
		/// </summary>
		private void Select(object item)
		{
			// The selection is cleared first, so the item ends up as the only selection.
			mouse.ClearAll();
			if (item is ILabel)
			{
				mouse.SelectLabel((ILabel)item);
			}
			else
			{
				mouse.SelectShape((IShape)item);
			}
			// Without this, the menus and panels would not reflect the new selection before the
			// next step.
			UIToolBox.Instance().FireEvents();
		}

		private static IShape Field(ILabel label)
		{
			// Shape 1 of a catalogue label is its text field.
			return (IShape)label.GetShapes(false, false)[1];
		}

		private string Text(IShape shape)
		{
			return UIToolBox.Instance().GetDocumentManager().GetDocumentAccessor(shape).GetText();
		}

		private IFontManager Font(IShape shape)
		{
			return UIToolBox.Instance().GetDocumentManager().GetDocumentAccessor(shape).GetFontManager();
		}

		/// <summary>
		/// The item of that key in the Edit menu or a context menu.
		/// </summary>
		private static CustomMenuItem Item(Menu menu, string name)
		{
			// The search is depth-first through submenus; null comes back when no CustomMenuItem
			// has that name.
			foreach (MenuItem item in menu.MenuItems)
			{
				if (item is CustomMenuItem && ((CustomMenuItem)item).Name == name)
				{
					return (CustomMenuItem)item;
				}
				CustomMenuItem found = Item(item, name);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		private ContextMenu ContextMenu(string field)
		{
			return ProgramFixture.Get<ContextMenu>(main, field);
		}

		private void Key(Keys key)
		{
			ProgramFixture.Call(main, "OnKeyDownWorkbench", workbench, new KeyEventArgs(key));
			// Key up follows key down, as a real key press would, so handlers that act on release
			// run too.
			ProgramFixture.Call(main, "OnKeyUpWorkbench", workbench, new KeyEventArgs(key));
		}

		private static void Click(Control panel, string button)
		{
			// Panel buttons are reached through their private handlers, named after the button
			// with "_Click" added.
			ProgramFixture.Call(panel, button + "_Click", panel, EventArgs.Empty);
		}

		/// <summary>
		/// Once the colour dialog is up, picks the colour and confirms it.
		/// </summary>
		private void PickColour(ColorDialog dialog, Color colour)
		{
			// Queued so it runs inside the colour dialog's modal loop; if no visible modal form is
			// found yet, it queues itself again.
			main.BeginInvoke(new MethodInvoker(() =>
			{
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal && form.Visible)
					{
						// The colour is set on the dialog object before OK closes it, so the panel
						// reads this colour once ShowDialog returns.
						dialog.Color = colour;
						Find(form, "OK").PerformClick();
						return;
					}
				}
				PickColour(dialog, colour);
			}));
		}

		private static Button Find(Control parent, string text)
		{
			foreach (Control control in parent.Controls)
			{
				// Searches the control's children recursively and returns the first button whose
				// text matches, or null.
				Button found = control is Button && control.Text == text ? (Button)control : Find(control, text);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// The workbench pixel of a page point.
		/// </summary>
		private Point Px(Point pt)
		{
			Point offset = (Point)ProgramFixture.Call(workbench, "GetDrawingOffset");
			Galrano.GraphicTools.DrawingTools tools = Galrano.GraphicTools.DrawingTools.Instance();
			// The page point is turned into pixels and scaled by the zoom, then moved by the
			// drawing offset and by AutoScrollPosition, which is negative or zero when the view is
			// scrolled.
			return new Point(offset.X + workbench.AutoScrollPosition.X + (int)(tools.GetPixelX(pt.X) * workbench.GetZoom()),
				offset.Y + workbench.AutoScrollPosition.Y + (int)(tools.GetPixelY(pt.Y) * workbench.GetZoom()));
		}

		/// <summary>
		/// Drags the shape onto the page and drops it at the page point, as the symbol bar does.
		/// </summary>
		private void Drop(object data, Point mm)
		{
			// Drag events carry screen coordinates, so the workbench pixel is converted to the
			// screen first.
			Point screen = workbench.PointToScreen(Px(mm));
			// Enter, over and drop run in the order a real drag gives them, each with the same
			// data and point.
			foreach (string handler in new string[] { "workbench_OnDragEnter", "workbench_OnDragOver", "workbench_OnDrop" })
			{
				ProgramFixture.Call(main, handler, workbench, new DragEventArgs(new DataObject(data), 0, screen.X, screen.Y,
					DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None));
			}
		}

		[Fact]
		public void LabelsAndShapesAreCopiedPastedAndDeleted()
		{
			program.OnUI(() =>
			{
				ILabel label = (ILabel)program.NewDocumentWithLabels(1)[0];
				Select(label);
				Item(main.Menu, "mi_Copy").PerformClick();
				Item(main.Menu, "mi_Paste").PerformClick();
				Assert.Equal(2, Doc.GetLabels().Count);
				ILabel copy = (ILabel)mouse.GetSelectedLabels()[0];
				Assert.NotSame(label, copy);
				// A pasted label appears 75 model units right of and below the one copied, and it
				// becomes the selection.
				Assert.Equal(new Point(label.Position.X + 75, label.Position.Y + 75), copy.Position);
				Assert.Equal(label.GetShapes(false, false).Count, copy.GetShapes(false, false).Count);
				// Deleting through the label's context menu removes only the selected copy and
				// leaves the original.
				Item(ContextMenu("labelMenu"), "mi_Delete").PerformClick();
				Assert.Equal(new object[] { label }, Doc.GetLabels().ToArray());

				// a free text field through the context menu and the Delete key
				program.ToolBar("tt_btInsertText");
				// Inserting a text field from the toolbar selects the new field.
				IShape field = (IShape)mouse.GetSelectedShapes()[0];
				int shapes = Doc.GetCurrentPage().GetShapes().Count;
				Item(ContextMenu("customShapeMenu"), "mi_Copy").PerformClick();
				main.OnPaste(null, EventArgs.Empty);
				IShape pasted = (IShape)mouse.GetSelectedShapes()[0];
				Assert.NotSame(field, pasted);
				Assert.Equal(Text(field), Text(pasted));
				Assert.Equal(shapes + 1, Doc.GetCurrentPage().GetShapes().Count);
				Key(Keys.Delete);
				Assert.Equal(shapes, Doc.GetCurrentPage().GetShapes().Count);
				// The Delete key removes the pasted field from the page's shapes.
				Assert.DoesNotContain(pasted, Doc.GetCurrentPage().GetShapes().ToArray());
			});
		}

		[Fact]
		public void AProductNameDeletedAlongWithAnotherLabelLeavesThePage()
		{
			program.OnUI(() =>
			{
				ArrayList labels = program.NewDocumentWithLabels(2);
				// Shape 2 of the second catalogue label is its product name field.
				IShape name = (IShape)((ILabel)labels[1]).GetShapes(false, false)[2];
				mouse.SelectLabel((ILabel)labels[0]);
				mouse.SelectShape(name);
				// The selection mixes one whole label with a shape of another label; the product
				// name must still leave the page's shapes.
				Key(Keys.Delete);
				Assert.DoesNotContain(name, Doc.GetCurrentPage().GetShapes().ToArray());
			});
		}

		[Fact]
		public void PastingIntoATextFieldCopiesItsTextFontAndSymbols()
		{
			program.OnUI(() =>
			{
				ArrayList labels = program.NewDocumentWithLabels(2);
				IShape source = Field((ILabel)labels[0]);
				IShape target = Field((ILabel)labels[1]);
				Select(source);
				main.OnCopy(null, EventArgs.Empty);
				// The source is changed after the copy, yet the target gets the new text, the bold
				// font and the symbol, so the paste takes the source as it is when pasting.
				UIToolBox.Instance().GetDocumentManager().GetDocumentAccessor(source).SetText("Aceton");
				IFontManager font = (IFontManager)Font(source).GetCopy();
				font.FontBold = true;
				UIToolBox.Instance().GetDocumentManager().GetDocumentAccessor(source).SetFontManager(font);
				IShape symbol = ShapeToolBox.Instance().CreateSymbol(Path.Combine(ProgramFixture.SymbolDir, "Gefahrstoffe", "red.png"), source.GetBoundingRect().Location);
				source.AddSymbol(symbol);
				Select(target);
				main.OnPaste(null, EventArgs.Empty);
				Assert.Equal("Aceton", Text(target));
				Assert.Equal("Aceton", ProgramFixture.Get<TextProperties>(main, "textProperties").rtbText.Text);
				Assert.True(Font(target).FontBold);
				Assert.Single(target.GetSymbols());
				IShape copied = (IShape)target.GetSymbols()[0];
				// The pasted symbol is a new object, moved to the target's top-left corner.
				Assert.NotSame(symbol, copied);
				Assert.Equal(target.GetBoundingRect().Location, copied.GetBoundingRect().Location);
			});
		}

		[Fact]
		public void LabelsAreAppendedOnlyWhenTwoOrMoreAreSelected()
		{
			program.OnUI(() =>
			{
				ArrayList labels = program.NewDocumentWithLabels(2);
				ILabel first = (ILabel)labels[0];
				ILabel second = (ILabel)labels[1];
				Select(first);
				// With one label selected, appending is disabled in the Edit menu, the context
				// menu and the toolbar.
				Assert.False(Item(main.Menu, "mi_AppendShapesHor").Enabled);
				Assert.False(Item(ContextMenu("labelMenu"), "mi_AppendShapesVer").Enabled);
				Assert.False(ProgramFixture.Get<ToolBarButton>(main, "tt_btAppendHor").Enabled);

				mouse.ClearAll();
				mouse.SelectLabels(labels);
				UIToolBox.Instance().FireEvents();
				Assert.True(Item(ContextMenu("labelMenu"), "mi_AppendShapesHor").Enabled);
				Item(main.Menu, "mi_AppendShapesVer").PerformClick();
				// Appending vertically puts the second label directly under the first, with the
				// same left edge.
				Assert.Equal(first.GetBoundingRect().Left, second.GetBoundingRect().Left);
				Assert.Equal(first.GetBoundingRect().Bottom, second.GetBoundingRect().Top);
				program.ToolBar("tt_btAppendHor");
				// Appending horizontally puts the second label directly right of the first, with
				// the same top edge.
				Assert.Equal(first.GetBoundingRect().Right, second.GetBoundingRect().Left);
				Assert.Equal(first.GetBoundingRect().Top, second.GetBoundingRect().Top);
			});
		}

		[Fact]
		public void ASymbolIsSizedAndAlignedInItsTextField()
		{
			program.OnUI(() =>
			{
				IShape field = Field((ILabel)program.NewDocumentWithLabels(1)[0]);
				Rectangle box = field.GetBoundingRect();
				IShape symbol = ShapeToolBox.Instance().CreateSymbol(Path.Combine(ProgramFixture.SymbolDir, "Gefahrstoffe", "red.png"), new Point(-1, -1));
				// Dropped 100 units in and 5 down inside the field, the symbol becomes one of the
				// field's symbols.
				Drop(symbol, new Point(box.X + 100, box.Y + 5));
				Assert.Contains(symbol, field.GetSymbols().ToArray());
				Select(symbol);
				Assert.True(Item(main.Menu, "mi_AlignL").Enabled);
				Assert.True(ProgramFixture.Get<ToolBarButton>(main, "tt_btAlignLeft").Enabled);

				program.ToolBar("tt_btAlignRight");
				Assert.Equal(box.Right, symbol.GetBoundingRect().Right);
				Item(main.Menu, "mi_AlignB").PerformClick();
				Assert.Equal(box.Bottom, symbol.GetBoundingRect().Bottom);
				Item(ContextMenu("customShapeMenu"), "mi_AlignL").PerformClick();
				Assert.Equal(box.Left, symbol.GetBoundingRect().Left);
				program.ToolBar("tt_btAlignTop");
				Assert.Equal(box.Top, symbol.GetBoundingRect().Top);
				program.ToolBar("tt_btAlignCenter");
				program.ToolBar("tt_btAlignMiddle");
				Rectangle r = symbol.GetBoundingRect();
				// Centring halves odd widths and heights with integer division, so a difference of
				// one unit either way is accepted.
				Assert.InRange(r.X + r.Width / 2 - (box.X + box.Width / 2), -1, 1);
				Assert.InRange(r.Y + r.Height / 2 - (box.Y + box.Height / 2), -1, 1);
				Item(main.Menu, "mi_AutoSize").PerformClick();
				// Auto size makes the symbol as high as its field, starting at the field's top.
				Assert.Equal(box.Height, symbol.GetBoundingRect().Height);
				Assert.Equal(box.Top, symbol.GetBoundingRect().Top);
			});
		}

		[Fact]
		public void TypingFillsTheFieldsAndKeysMoveToTheNearestOne()
		{
			program.OnUI(() =>
			{
				ArrayList labels = program.NewDocumentWithLabels(3);
				IShape first = Field((ILabel)labels[0]);
				IShape second = Field((ILabel)labels[1]);
				// the third label below the first
				ILabel third = (ILabel)labels[2];
				// The third label is moved to the first label's X and 300 units down, so its field
				// lies below the first field.
				third.Move(((ILabel)labels[0]).GetBoundingRect().X - third.GetBoundingRect().X, 300, workbench.GetPageFormat().GetPageSize());
				IShape below = Field(third);
				TextProperties panel = ProgramFixture.Get<TextProperties>(main, "textProperties");

				Select(first);
				// A key pressed on the page starts the text; the rest is typed in the Text panel,
				// giving "NaCl".
				ProgramFixture.Call(main, "OnKeyPressWorkbench", workbench, new KeyPressEventArgs('N'));
				panel.rtbText.AppendText("aCl");
				Assert.Equal("NaCl", Text(first));

				// Right moves to the nearest field to the right, and the Text panel then shows
				// that field's text.
				Key(Keys.Right);
				Assert.Equal(new object[] { second }, mouse.GetSelectedShapes().ToArray());
				Assert.Equal(Text(second), panel.rtbText.Text);
				Key(Keys.Shift | Keys.Tab);
				Assert.Equal(new object[] { first }, mouse.GetSelectedShapes().ToArray());
				Key(Keys.Tab);
				Assert.Equal(new object[] { second }, mouse.GetSelectedShapes().ToArray());
				// From the second field, Left goes back to the first, and Enter moves down to the
				// field below it.
				Key(Keys.Left);
				Key(Keys.Enter);
				Assert.Equal(new object[] { below }, mouse.GetSelectedShapes().ToArray());
				Key(Keys.Up);
				Assert.Equal(new object[] { first }, mouse.GetSelectedShapes().ToArray());

				// in the Text panel: Enter keeps the text and goes to the field below
				ProgramFixture.Call(panel, "rtbText_OnEnter", panel.rtbText, EventArgs.Empty);
				panel.rtbText.Text = "KCl";
				// Enter in the Text panel keeps the typed text; the leave handler and FireEvents
				// then apply the move to the field below.
				ProgramFixture.Call(panel, "rtbText_OnKeyDown", panel.rtbText, new KeyEventArgs(Keys.Enter));
				ProgramFixture.Call(panel, "rtbText_Leave", panel.rtbText, EventArgs.Empty);
				UIToolBox.Instance().FireEvents();
				Assert.Equal("KCl", Text(first));
				Assert.Equal(new object[] { below }, mouse.GetSelectedShapes().ToArray());
				// the page takes the keys again, though the Text panel went when the selection changed
				Assert.Same(workbench, main.ActiveControl);

				// the text shows at the top left of its field, though the label starts at the page's edge
				workbench.Refresh();
				Bitmap page = ProgramFixture.Get<Bitmap>(main, "img");
				Point corner = Px(first.GetBoundingRect().Location);
				// Some pixel in the 20 by 20 square at the field's top-left corner must be dark
				// (brightness under 0.2), so the text is drawn there.
				Assert.Contains(Enumerable.Range(0, 400), i => page.GetPixel(corner.X + i % 20, corner.Y + i / 20).GetBrightness() < 0.2);
			});
		}

		[Fact]
		public void TheFontPanelSetsTheFontOfTheSelectedFields()
		{
			program.OnUI(() =>
			{
				main.CreateNewDocument();
				program.ToolBar("tt_btInsertText");
				IShape field = (IShape)mouse.GetSelectedShapes()[0];
				UIToolBox.Instance().FireEvents();
				FontCtrl font = ProgramFixture.Get<FontCtrl>(main, "fontCtrl");
				Panel top = ProgramFixture.Get<Panel>(main, "propPanelTop");
				Assert.Contains(font, top.Controls.Cast<Control>());
				ComboBox faces = ProgramFixture.Get<ComboBox>(font, "cbFonts");
				ComboBox sizes = ProgramFixture.Get<ComboBox>(font, "cbFontSize");
				// The last face and the last size in the lists are chosen, then the typed size 13
				// replaces that size.
				faces.SelectedIndex = faces.Items.Count - 1;
				sizes.SelectedIndex = sizes.Items.Count - 1;
				ProgramFixture.Get<CheckBox>(font, "ignore_bt_Bold").Checked = true;
				ProgramFixture.Get<CheckBox>(font, "ignore_bt_Italic").Checked = true;
				ProgramFixture.Get<CheckBox>(font, "ignore_bt_Underline").Checked = true;
				// Right and bottom alignment are stored as StringAlignment.Far for the horizontal
				// and the vertical setting.
				ProgramFixture.Get<RadioButton>(font, "ignore_radio_right").Checked = true;
				ProgramFixture.Get<RadioButton>(font, "ignore_radio_bottom").Checked = true;
				// The colour answer is queued before the colour button opens the dialog.
				PickColour(ProgramFixture.Get<ColorDialog>(font, "colorDialog1"), Color.Red);
				Click(font, "ignore_btColor");
				// a typed size counts once Enter is pressed
				sizes.Text = "13";
				ProgramFixture.Call(font, "OnFontSizeKeyDown", sizes, new KeyEventArgs(Keys.Enter));
				IFontManager set = Font(field);
				Assert.Equal(((Font)faces.SelectedItem).Name, set.FontName);
				Assert.Equal(13, set.FontSize);
				Assert.True(set.FontBold && set.FontItalic && set.FontUnderline);
				Assert.Equal(StringAlignment.Far, set.FontAlignHor);
				Assert.Equal(StringAlignment.Far, set.FontAlignVer);
				// Colours are compared as ARGB values, so a named and an unnamed red with the same
				// value match.
				Assert.Equal(Color.Red.ToArgb(), set.FontColor.ToArgb());
				Assert.Equal(set.FontName, set.GetFont().Name);
				Assert.True(set.GetFont().Bold);
			});
		}

		[Fact]
		public void TheColourPanelsColourConstantTextsAndLabels()
		{
			program.OnUI(() =>
			{
				ILabel label = (ILabel)program.NewDocumentWithLabels(1)[0];
				IShape text = ShapeToolBox.Instance().CreateConstText(label, 200, 50, new Point(20, 30), "Gift");
				ILayerManager layers = Doc.GetLayerManager();
				// The constant text needs a layer entry and a place on the label before it can be
				// selected and shown in the panel.
				layers.AddObject(layers.GetLayerFromId("layer_3"), text);
				label.AddShape(text);
				Select(text);
				ConstTextProperties constPanel = ProgramFixture.Get<ConstTextProperties>(main, "constTextProperties");
				Assert.Contains(constPanel, ProgramFixture.Get<Panel>(main, "propPanelTop").Controls.Cast<Control>());
				PickColour(ProgramFixture.Get<ColorDialog>(constPanel, "colorDialog1"), Color.Blue);
				Click(constPanel, "ignore_btColor");
				Assert.Equal(Color.Blue.ToArgb(), Font(text).FontColor.ToArgb());

				Select(label);
				LabelProperties labelPanel = ProgramFixture.Get<LabelProperties>(main, "labelProperties");
				PickColour(ProgramFixture.Get<ColorDialog>(labelPanel, "colorDialog"), Color.Yellow);
				Click(labelPanel, "ignore_btColor");
				// The label panel's colour button sets the label's background colour.
				Assert.Equal(Color.Yellow.ToArgb(), label.BackColor.ToArgb());
			});
		}

		[Fact]
		public void TheCuttingEdgePanelSetsTheLinesOfLayerOne()
		{
			program.OnUI(() =>
			{
				ILabel label = (ILabel)program.NewDocumentWithLabels(1)[0];
				// Shape 0 of a catalogue label is its cutting edge.
				IShape edge = (IShape)label.GetShapes(false, false)[0];
				Select(label);
				CuttingEdgeProperties panel = ProgramFixture.Get<CuttingEdgeProperties>(main, "cuttingEdgeProperties");
				Assert.Contains(panel, ProgramFixture.Get<Panel>(main, "propPanelTop").Controls.Cast<Control>());
				ProgramFixture.Get<ComboBox>(panel, "ignore_cb_LineWidth").SelectedIndex = 2;
				ComboBox style = ProgramFixture.Get<ComboBox>(panel, "ignore_cb_LineStyle");
				style.SelectedIndex = 1;
				// the open list draws the chosen item selected and focused: on the selection colour
				using (Bitmap item = new Bitmap(40, 20))
				using (Graphics g = Graphics.FromImage(item))
				{
					// The owner-drawn style list is drawn for item 1 as selected and focused; its
					// background at pixel (1, 1) must be LightSteelBlue.
					ProgramFixture.Call(style, "OnDrawItem", new DrawItemEventArgs(g, style.Font, new Rectangle(0, 0, 40, 20), 1,
						DrawItemState.Selected | DrawItemState.Focus));
					Assert.Equal(Color.LightSteelBlue.ToArgb(), item.GetPixel(1, 1).ToArgb());
				}
				PickColour(ProgramFixture.Get<ColorDialog>(panel, "colorDialog1"), Color.Green);
				Click(panel, "ignore_btColor");
				// List width entry 2 gives a line width of 10 and style entry 1 gives Dash; the
				// text field's width stays unchanged.
				Assert.Equal(10, edge.LineWidth);
				Assert.Equal(System.Drawing.Drawing2D.DashStyle.Dash, edge.LineStyle);
				Assert.Equal(Color.Green.ToArgb(), edge.LineColor.ToArgb());
				Assert.NotEqual(10, Field(label).LineWidth);
			});
		}

		[Fact]
		public void TheCustomPanelSizesAndPlacesAFreeField()
		{
			program.OnUI(() =>
			{
				main.CreateNewDocument();
				program.ToolBar("tt_btInsertText");
				IShape field = (IShape)mouse.GetSelectedShapes()[0];
				UIToolBox.Instance().FireEvents();
				CustomProperties panel = ProgramFixture.Get<CustomProperties>(main, "customProperties");
				Assert.Contains(panel, ProgramFixture.Get<Panel>(main, "propPanelTop").Controls.Cast<Control>());
				UnitManager units = UnitManager.Instance();
				// The boxes take display units, so the model values 500, 120, 200 and 300 are
				// converted by UnitManager first; Apply then gives those exact model bounds.
				ProgramFixture.Get<TextBox>(panel, "tbWidth").Text = units.GetUnitValueX(500).ToString();
				ProgramFixture.Get<TextBox>(panel, "tbHeight").Text = units.GetUnitValueY(120).ToString();
				ProgramFixture.Get<TextBox>(panel, "tbX").Text = units.GetUnitValueX(200).ToString();
				ProgramFixture.Get<TextBox>(panel, "tbY").Text = units.GetUnitValueY(300).ToString();
				Click(panel, "bt_Apply");
				Assert.Equal(new Rectangle(200, 300, 500, 120), field.GetBoundingRect());
			});
		}

		[Fact]
		public void EnterGoesToTheApplyButtonOfTheCustomPanelOnlyFromItsBoxes()
		{
			program.OnUI(() =>
			{
				// beside a label, so the cutting edge panel is shown too
				program.NewDocumentWithLabels(1);
				program.ToolBar("tt_btInsertText");
				UIToolBox.Instance().FireEvents();
				CustomProperties panel = ProgramFixture.Get<CustomProperties>(main, "customProperties");
				TextBox width = ProgramFixture.Get<TextBox>(panel, "tbWidth");
				ProgramFixture.Get<TextProperties>(main, "textProperties").rtbText.Focus();
				width.Focus();
				ProgramFixture.Get<CuttingEdgeProperties>(main, "cuttingEdgeProperties").Refresh();
				// While the width box has focus, the Apply button is the window's accept button,
				// and the cutting edge panel's repaint leaves it so.
				Assert.Same(ProgramFixture.Get<Button>(panel, "bt_Apply"), main.AcceptButton);
				ProgramFixture.Get<TextBox>(ProgramFixture.Get<PageCtrl>(main, "pageCtrl"), "ignore_tbPages").Focus();
				// Focus on a box outside the custom panel, such as the page box or the font size
				// box, clears the accept button.
				Assert.Null(main.AcceptButton);
				width.Focus();
				ProgramFixture.Get<ComboBox>(ProgramFixture.Get<FontCtrl>(main, "fontCtrl"), "cbFontSize").Focus();
				Assert.Null(main.AcceptButton);
				// Focus goes back to the workbench so later tests get its keys.
				workbench.Focus();
			});
		}

		[Fact]
		public void LayerCheckBoxesShowAndHideLayers()
		{
			program.OnUI(() =>
			{
				ILabel label = (ILabel)program.NewDocumentWithLabels(1)[0];
				IShape field = Field(label);
				ILayer layer = Doc.GetLayerManager().GetLayer(field);
				LayerPropertiesCtrl layers = ProgramFixture.Get<LayerPropertiesCtrl>(main, "layerPropertiesCtrl");
				CheckBox box = null;
				foreach (CheckBox cb in ProgramFixture.Get<Panel>(layers, "checkBoxPanel").Controls)
				{
					// The layer check boxes carry their layer in Tag, which identifies the box for
					// the field's layer.
					if (cb.Tag == layer)
					{
						box = cb;
					}
				}
				Assert.True(box.Enabled && box.Checked);
				Select(field);
				// Unchecking deactivates the layer, drops the field from the selection and stops
				// clicks inside it from catching it.
				box.Checked = false;
				Assert.False(layer.IsActive);
				Assert.Empty(mouse.GetSelectedShapes());
				Assert.False(mouse.CatchShape(new Point(field.GetBoundingRect().X + 5, field.GetBoundingRect().Y + 5)) && mouse.GetCatchedShape() == field);
				box.Checked = true;
				Assert.True(layer.IsActive);
			});
		}

		[Fact]
		public void APictureTooHighForItsBoxButAsWideIsFittedToItsHeight()
		{
			program.OnUI(() =>
			{
				RatioPictureBox box = new RatioPictureBox();
				box.Size = new Size(200, 100);
				box.Image = new Bitmap(200, 300);
				// The 200 by 300 picture is scaled by 100 / 300 to fit the height, giving a width
				// of 66.7, rounded to 67.
				Assert.Equal(new Size(67, 100), box.pictureBox.Size);
				box.Dispose();
			});
		}

		[Fact]
		public void TheZoomFollowsTheButtonsTheBoxAndTheWheel()
		{
			program.OnUI(() =>
			{
				main.CreateNewDocument();
				ComboBox box = ProgramFixture.Get<ComboBox>(main, "cbZoom");
				workbench.SetZoomPercentage(100);
				// Each zoom step is 25 percentage points: 100 to 125, then two steps out to 75.
				program.ToolBar("tt_btZoomIn");
				Assert.Equal(125, workbench.GetZoomPercentage());
				Assert.Equal("125%", box.Text);
				main.mi_ZoomOut_Click(null, EventArgs.Empty);
				main.mi_ZoomOut_Click(null, EventArgs.Empty);
				Assert.Equal(75, workbench.GetZoomPercentage());

				box.Text = "81";
				ProgramFixture.Call(main, "cbZoom_KeyDown", box, new KeyEventArgs(Keys.Enter));
				Assert.Equal(81, workbench.GetZoomPercentage());
				// A wheel turn of 120 adds one step, 81 to 106, and -120 takes it off again.
				ProgramFixture.Call(workbench, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, 120));
				Assert.Equal(106, workbench.GetZoomPercentage());
				Assert.Equal("106%", box.Text);
				ProgramFixture.Call(workbench, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 10, 10, -120));
				Assert.Equal(81, workbench.GetZoomPercentage());

				// fit page: the page with its borders fits the view in both directions
				IPageFormat format = workbench.GetPageFormat();
				IPageBorder border = format.PageBorder;
				// A border is set for the fit, and the expected zoom is computed while it is in
				// place; the old border is put back afterwards.
				format.PageBorder = new PageBorder(0, 0, 500, 500);
				// The last entry of the zoom box is fit page.
				box.SelectedIndex = box.Items.Count - 1;
				Galrano.GraphicTools.DrawingTools tools = Galrano.GraphicTools.DrawingTools.Instance();
				float width = tools.GetMillimeterX(workbench.Width) / (format.PageWidth + format.PageBorder.Left + format.PageBorder.Right);
				float height = tools.GetMillimeterY(workbench.Height) / (format.PageHeight + format.PageBorder.Top + format.PageBorder.Bottom);
				format.PageBorder = border;
				int fit = workbench.GetZoomPercentage();
				workbench.SetZoomPercentage(100);
				// The fit zoom is the smaller of the width and height ratios of view to bordered
				// page, in percent and rounded.
				Assert.Equal(Convert.ToInt32(Math.Min(width, height) * 100), fit);
			});
		}
	}
}
