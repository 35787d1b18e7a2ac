using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Galrano.UI_Utils;
using Galrano.Utils;
using Galrano.Interfaces;

namespace Galrano.UI_Label.Controls
{
	/// <summary>
	/// Contains properties to the Text in Shapes or Labels
	/// </summary>
	public class TextProperties : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.RichTextBox rtbText;
		private System.Windows.Forms.Label l_Text;
		private StringAlignment textAlignHor = StringAlignment.Near;
		private StringAlignment textAlignVer = StringAlignment.Near;
		private UI_Main ui_Main = null;
		private IDocumentManager documentManager = null;
		private System.Collections.ArrayList shapes = new System.Collections.ArrayList();

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Horizontal text alignment
		/// </summary>
		public StringAlignment TextAlignHor
		{
			get
			{
				return textAlignHor;
			}
			set
			{
				textAlignHor = value;
			}
		}

		/// <summary>
		/// Vertical text alignment
		/// </summary>
		public StringAlignment TextAlignVer
		{
			get
			{
				return textAlignVer;
			}
			set
			{
				textAlignVer = value;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ui_Main">Main UI</param>
		public TextProperties(UI_Main ui_Main)
		{
			InitializeComponent();
			InitFormats();

			this.ui_Main = ui_Main;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.rtbText = new System.Windows.Forms.RichTextBox();
			this.l_Text = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// rtbText
			// 
			this.rtbText.AcceptsTab = true;
			this.rtbText.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.rtbText.Location = new System.Drawing.Point(8, 24);
			this.rtbText.Name = "rtbText";
			this.rtbText.Size = new System.Drawing.Size(160, 48);
			this.rtbText.TabIndex = 0;
			this.rtbText.Text = "";
			this.rtbText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rtbText_OnKeyDown);
			this.rtbText.Leave += new System.EventHandler(this.rtbText_Leave);
			this.rtbText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.rtbText_KeyPress);
			this.rtbText.Enter += new System.EventHandler(this.rtbText_OnEnter);
			// 
			// l_Text
			// 
			this.l_Text.Location = new System.Drawing.Point(0, 0);
			this.l_Text.Name = "l_Text";
			this.l_Text.Size = new System.Drawing.Size(208, 16);
			this.l_Text.TabIndex = 13;
			this.l_Text.Text = "l_Text";
			// 
			// TextProperties
			// 
			this.Controls.Add(this.l_Text);
			this.Controls.Add(this.rtbText);
			this.Name = "TextProperties";
			this.Size = new System.Drawing.Size(180, 72);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Initializes font and color properties
		/// </summary>
		private void InitFormats()
		{
			l_Text.Font                 = UI_Defines.FontH1Bold;
			l_Text.ForeColor            = UI_Defines.TextColor;
		}

		/// <summary>
		/// Sets the document manager that is used to access text properties
		/// </summary>
		/// <param name="documentManager">Sets document manager</param>
		public void SetDocumentManager(IDocumentManager documentManager)
		{
			this.documentManager = documentManager;
		}

		/// <summary>
		/// Sets a single shape or label for modification of the properties
		/// </summary>
		/// <param name="shape">Shape or label to be modified</param>
		public void SetShape(IShape shape)
		{
			// A null shape only empties the list, and the box keeps its old text.
			shapes.Clear();

			if(shape != null)
			{
				shapes.Add(shape);
				ShowTextProperties((IShape)shapes[0]);
			}
		}

		/// <summary>
		/// Sets multiple Shapes for modification of the properties
		/// </summary>
		/// <param name="shapes">Shapes or labels to be modified</param>
		public void SetShapes(System.Collections.ArrayList shapes)
		{
			if(shapes != null && shapes.Count > 0)
			{
				this.shapes.Clear();
				this.shapes.AddRange(shapes);
				// Only the first shape's text is shown, and Apply later writes the box text to all
				// of them. A null or empty list keeps the previous selection.
				ShowTextProperties((IShape)shapes[0]);
			}
		}
		/// <summary>
		/// Returns the shape added last, or null when none is set.
		/// </summary>
		public IShape GetLastShape()
		{
			if(shapes.Count != 0)
			{
				return (IShape)shapes[shapes.Count - 1];
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Sets the text properties of the from gui selected shape or label 
		/// </summary>
		/// <param name="shape">selected shape or label</param>
		private void SetTextProperties(IShape shape)
		{
			// Expects documentManager to be set. Apply calls this for every shape in the list.
			IDocumentAccessor accessor = documentManager.GetDocumentTools().GetDocumentAccessor(shape);
			accessor.SetText(rtbText.Text);
		
		}

		/// <summary>
		/// Shows the text properties of the selected shape or label at the text Property field
		/// </summary>
		/// <param name="shape">Selected shape or label</param>
		private void ShowTextProperties(IShape shape)
		{
			// Does nothing until SetDocumentManager has been called.
			if (shape != null && documentManager != null)
			{
				IDocumentAccessor accessor = documentManager.GetDocumentTools().GetDocumentAccessor(shape);

				this.rtbText.Text = accessor.GetText();
			}
		}
		
		private void radio_left_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the alignment field changes here, and Apply then stores the box text on the
			// selection again.
			this.textAlignHor = StringAlignment.Near;
			Apply();
		}

		private void radio_center_CheckedChanged(object sender, System.EventArgs e)
		{
			this.textAlignHor = StringAlignment.Center;
			Apply();
		}

		private void radio_right_CheckedChanged(object sender, System.EventArgs e)
		{
			this.textAlignHor = StringAlignment.Far;
			Apply();
		}

		private void radio_top_CheckedChanged(object sender, System.EventArgs e)
		{
			this.textAlignVer = StringAlignment.Near;
			Apply();
		}

		private void radio_middle_CheckedChanged(object sender, System.EventArgs e)
		{
			this.textAlignVer = StringAlignment.Center;
			Apply();
		}

		private void radio_bottom_CheckedChanged(object sender, System.EventArgs e)
		{
			this.textAlignVer = StringAlignment.Far;
			Apply();
		}

		/// <summary>
		/// Applies the gui content to the selected Shapes or labels
		/// </summary>
		private void Apply()
		{
			// Apply(): store all new text properties for shapes or labels
			if(this.shapes != null)
			{
				foreach(IShape p in this.shapes)
				{
					if( p != null )
					{
						SetTextProperties(p);
					}
				}
			}
		}

		/// <summary>
		/// Adds the text changed handler.
		/// </summary>
		protected void rtbText_OnEnter(object sender, System.EventArgs e)
		{
			// ensure, that the 'enter-key' doesn't close the form
			this.ParentForm.AcceptButton = null;
			// One undo snapshot is taken each time the box gets focus, before any keystroke
			// changes the shapes.
			ui_Main.SaveForUndo();
			// The handler is attached only while the box has focus, so text set by
			// ShowTextProperties is not written back into the shapes. While focused, every
			// keystroke rewrites the text of every shape in the list.
			this.rtbText.TextChanged += new System.EventHandler(this.rtbText_TextChanged);
		}


		/// <summary>
		/// Removes the text changed handler
		/// </summary>
		private void rtbText_Leave(object sender, System.EventArgs e)
		{
			this.rtbText.TextChanged -= new System.EventHandler(this.rtbText_TextChanged);
		}


		/// <summary>
		/// Saves changes
		/// </summary>
		private void rtbText_TextChanged(object sender, System.EventArgs e)
		{
			Apply();
		}


		/// <summary>
		/// Handles keyboard shortcuts and navigation on the text box
		/// </summary>
		protected void rtbText_OnKeyDown(object sender, KeyEventArgs e)
		{
			// ModifierKeys must equal Control or Alt exactly, so combinations such as Ctrl+Shift
			// fall through to the plain-key branch.
			if( (ModifierKeys == Keys.Control) && (e.KeyCode != Keys.ControlKey )
				|| (ModifierKeys == Keys.Alt) && (e.KeyCode != Keys.Alt) )
			{
				// Strg+T
				if( e.KeyCode == Keys.T )
				{
					// AppendText adds at the end of the text, not at the caret.
					rtbText.AppendText("\t");
					e.Handled = true;
				}
				// Strg+Enter
				else if( e.KeyCode == Keys.Enter )
				{
					rtbText.AppendText("\r\n");
					e.Handled = true;
				}
			}
			else
			{
				// Enter
				if( e.KeyCode == Keys.Enter )
				{
					// The text is applied before editing stops, so the last change is stored
					// before the field is left.
					Apply();
					ui_Main.StopEditting();
					e.Handled = true;
					ui_Main.GoToBelowTextField();
				}
				// Up
				else if( e.KeyCode == Keys.Up )
				{
					Apply();
					ui_Main.StopEditting();
					ui_Main.GoToAboveTextField();
					e.Handled = true;
				}
				// Down
				else if( e.KeyCode == Keys.Down )
				{
					Apply();
					ui_Main.StopEditting();
					ui_Main.GoToBelowTextField();
					e.Handled = true;
				}
				// Left
				else if( e.KeyCode == Keys.Left )
				{
					Apply();
					ui_Main.StopEditting();
					ui_Main.GoToPreviousTextField();
					e.Handled = true;
				}
				// Right
				else if( e.KeyCode == Keys.Right )
				{
					Apply();
					ui_Main.StopEditting();
					ui_Main.GoToNextTextField();
					e.Handled = true;
				}
				// Tab
				else if( e.KeyCode == Keys.Tab && ModifierKeys != Keys.Shift )
				{
					// No Apply here, because the TextChanged handler has already stored every
					// change made while the box had focus.
					ui_Main.StopEditting();
					ui_Main.GoToNextTextField();
					e.Handled = true;
				}
				// Shift+Tab
				else if( e.KeyCode == Keys.Tab && ModifierKeys == Keys.Shift )
				{
					ui_Main.StopEditting();
					ui_Main.GoToPreviousTextField();
					e.Handled = true;
				}
			}
		}
	
		private void rtbText_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Setting Handled in KeyDown does not stop the KeyPress that follows, so a typed tab
			// character is dropped here unless Ctrl is held. Tab only moves between fields, and
			// tabs enter the text through Ctrl+T.
			if(e.KeyChar == '\t' && ModifierKeys != Keys.Control)
			{ 
				e.Handled = true;
			}
		}
	}
}
