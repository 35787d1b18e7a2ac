using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Galrano.Interfaces;

namespace Galrano.UI_Utils
{
	/// <summary>
	/// This class represents the layer settings. You can activate and deactivate
	/// single layers through the CheckBoxes that are displayed in this control.
	/// </summary>
	public class LayerPropertiesCtrl : System.Windows.Forms.UserControl
	{		
		/// <summary> 
		/// Freigabe aller verwendeten Ressourcen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) ) 
				components.Dispose();			
			if( disposing && (boldFont != null) ) 
				boldFont.Dispose();
			
			base.Dispose( disposing );
		}

		#region Vom Komponenten-Designer generierter Code
		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.checkBoxPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// checkBoxPanel
			// 
			this.checkBoxPanel.AutoScroll = true;
			this.checkBoxPanel.BackColor = System.Drawing.Color.White;
			this.checkBoxPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.checkBoxPanel.Location = new System.Drawing.Point(0, 0);
			this.checkBoxPanel.Name = "checkBoxPanel";
			this.checkBoxPanel.Size = new System.Drawing.Size(208, 152);
			this.checkBoxPanel.TabIndex = 0;
			// 
			// LayerPropertiesCtrl
			// 
			this.Controls.Add(this.checkBoxPanel);
			this.Name = "LayerPropertiesCtrl";
			this.Size = new System.Drawing.Size(208, 152);
			this.ResumeLayout(false);

		}
		#endregion
		
		private System.ComponentModel.Container components = null;
		
		private Panel checkBoxPanel;
		private Font font = null;
		private Font boldFont = null;
		
		#region Constructor

		public LayerPropertiesCtrl()
		{
			InitializeComponent();
			// Formats are set after InitializeComponent. boldFont uses the same family and size as
			// FontH2 and changes only the style.
			InitFormats();
		}
		
		private void InitFormats()
		{
			this.font = UI_Defines.FontH2;
			this.boldFont = 
				new System.Drawing.Font( UI_Defines.FontH2.FontFamily, 
				UI_Defines.FontH2.Size, FontStyle.Bold );
		}
		
		public void InitItemsText()
		{
			LanguageSwitcher.InitControlsText(this);
		}

		#endregion
		
		#region Attributes
		
		/// <summary>
		/// To inform that one or more layers have changed
		/// </summary>
		private static LayerChangedEvent layerChangedEvent = new LayerChangedEvent();
		
		/// <summary>
		/// All the layers will be collected here
		/// </summary>
		private ILayerManager layerManager = null;
		#endregion
		
		#region layerChangedEvent

		public static void RegisterEventHandler(LayerChange handler)
		{
			layerChangedEvent.RegisterEventHandler(handler);
		}
		#endregion
		
		#region SetLayerManager
		/// <summary>
		/// Sets the layer manager collects all the layers
		/// </summary>
		/// <param name="layerManager">
		/// The new LayerManager. 
		/// </param> 
		public void SetLayerManager(ILayerManager layerManager) 
		{ 
			// Passing the same manager again does nothing, so the checkboxes are not rebuilt and
			// keep their current state.
			if (this.layerManager != layerManager) 
			{ 
				this.layerManager = layerManager;
				this.InitText();
			} 
		} 
		#endregion
		
		#region CheckLayer
		public void CheckLayer( ILayer layer, bool bCheck)
		{
			//either there is no layer to out in this editor or the layer
			//is not containd in this editor.
			if ( (null == layerManager) || (!layerManager.GetLayers().Contains(layer)) ) { return; }
    		
			//check here, the handler to set the boolean value is already 
			//attached
			layer.IsActive = bCheck;

			// FindCheckBox compares against the displayed Text, so the layer id has to go through
			// the current language's text. A checkbox whose text differs from that translation is
			// not found and stays unchanged.
			CheckBox cb = this.FindCheckBox( UITextRes.Instance().GetValue(layer.Id) ) ;
			if (null != cb) { cb.Checked = bCheck; }
		}
		#endregion
		
		#region EnableLayers
		/// <summary>
		/// Enable all layers which are not yet visible.
		/// </summary>
		public void EnableLayers()
		{ 
			// With no manager set, no checkbox is touched.
			if (null == layerManager) { return; }

			//get all the layers in this layer manager
			ArrayList layers = this.layerManager.GetLayers();

			//parse all the layers and check if they are yet visible or 
			//not. The checkbox status for the embedded layers is not 
			//enabled in this context.
			Hashtable layerTable = new Hashtable();
			foreach (ILayer layer in layers) 
			{
				// Only layers the manager reports through ContainsLayerObject get an entry. Every
				// other checkbox ends up disabled and unchecked in the second loop.
				if (layerManager.ContainsLayerObject(layer))
				{ 
					CheckBox cb = FindCheckBox( UITextRes.Instance().GetValue(layer.Id) ) ;
					bool bChecked = false;
					if (null != cb)
					{
						bChecked = cb.Checked;
						// A disabled checkbox means the layer was unavailable until now, so it is
						// counted as checked and shows up switched on once it is enabled.
						if (!cb.Enabled) { bChecked = true; }
					}
					// Hashtable.Add throws if GetLayers returns the same layer twice.
					layerTable.Add(layer,bChecked);
				}
			}
    		
			//parse all the children of the control and check if there
			//are layers into the layerTable. If there are layers then
			//the layers will be enabled and checked. If not all
			//the other checkboxes will be disabled und unchecked.
			foreach (CheckBox cb in checkBoxPanel.Controls)
			{ 
				// Checkboxes are matched by Tag, which holds the ILayer itself, not by text. Every
				// control in the panel is cast to CheckBox.
				if (layerTable.ContainsKey(cb.Tag))
				{ 
					cb.Enabled = true;
					cb.Font = this.boldFont;
					// Setting Checked here raises CheckedChanged, so OnLayerChanged runs and the
					// layer event fires for each checkbox whose value actually changes.
					cb.Checked = ((bool)layerTable[cb.Tag]);
				} 
				else
				{ 
					cb.Enabled = false;
					cb.Font = this.font;
					cb.Checked = false;
				} 
			} 
		} 
		#endregion
		
		#region OnLayerChanged
		/// <summary>
		/// Has one of the checkboxes changed the layers visibility are not 
		/// </summary>
		private void OnLayerChanged(object sender, System.EventArgs e)
		{ 
			System.Diagnostics.Debug.Assert(sender is CheckBox);
			  
			CheckBox cb = (CheckBox) sender;
			ILayer layer = (ILayer)cb.Tag;
			System.Diagnostics.Debug.Assert(layer is ILayer);

			// This also runs for programmatic changes made in CheckLayer and EnableLayers, not
			// only for user clicks.
			layer.IsActive = cb.Checked;

			// The event is static, so handlers registered through RegisterEventHandler hear
			// changes from every instance of this control.
			layerChangedEvent.FireEvent();
		} 
		#endregion
		
		#region InitText
		private void InitText()
		{ 
			if (null != this.layerManager)
			{ 
				// The old boxes are disposed and the panel is cleared first so that
				// GetNextCheckBoxLocation counts from zero and the new boxes stack from the top.
				foreach (Control cb in new ArrayList(this.checkBoxPanel.Controls)) { cb.Dispose(); }
				this.checkBoxPanel.Controls.Clear();
    		
				//Add Checkboxes for the Layers, but don't need a checkbox
				//for the extra pdf layer.
				foreach (ILayer layer in layerManager.GetLayers())
				{ 
					// A layer with this id gets no checkbox, so it can never be toggled from this
					// panel.
					if ( "layer_10" != layer.Id ) 
					{ 
						// The panel is laid out by adding the boxes one at a time. Each box's
						// position depends on how many boxes were added before it.
						this.checkBoxPanel.Controls.Add( CreateCheckBox( layer ) );
					}
				} 
				// Texts are assigned only after all boxes exist. Until then FindCheckBox cannot
				// match anything.
				this.InitItemsText();
			} 
		} 
		
		#endregion
		
		#region FindCheckBox
		private CheckBox FindCheckBox(string id)
		{ 
			foreach(CheckBox checkBox in this.checkBoxPanel.Controls)
			{ 
				if ( id == checkBox.Text ) { return checkBox; }
			} 
			return null;
		} 
		#endregion

		#region CreateCheckBox
		/// <summary>
		/// Create a special checkbox; it contains layer information as tag.
		/// </summary>
		/// <param name="layer">
		/// The layer to create the checkbox for.
		/// </param>
		private CheckBox CreateCheckBox(ILayer layer)
		{ 
			if ( null != layer )
			{ 
				CheckBox cb = new CheckBox();
				
				cb.Font = this.font;
				// Each box is 5 pixels narrower than the panel and 17 pixels high.
				cb.Size = new System.Drawing.Size(this.checkBoxPanel.Size.Width-5, 17);
				cb.Location =  this.GetNextCheckBoxLocation() ;
    					
				// OnLayerChanged and EnableLayers both read the layer back from Tag.
				cb.Tag = layer;
				cb.Name = layer.Id;
				cb.Checked = layer.IsActive;
				// An inactive layer starts out disabled as well as unchecked. It becomes
				// selectable only through EnableLayers.
				cb.Enabled = layer.IsActive;

				// The handler is attached after Checked is set, so the initial value does not fire
				// a layer change.
				cb.CheckedChanged += new EventHandler(this.OnLayerChanged);
    					
				return cb;
			} 
			return null;
		} 
		#endregion
		
		#region GetNextCheckBoxLocation
		/// <summary>
		/// Calculates the next position of a checkbox in a set of checkboxes.
		/// </summary>
		/// <returns>Position for the next checkbox</returns>
		private System.Drawing.Point GetNextCheckBoxLocation()
		{ 
			// Boxes stack without gaps starting at y=3. With 17-pixel boxes the first sits at 3,
			// the second at 20 and the third at 37.
			int offsetY = 3;
    		
			for(int i=0;i<checkBoxPanel.Controls.Count; i++)
			{ 
				CheckBox cb = (CheckBox)checkBoxPanel.Controls[ i ]; 
				offsetY += cb.Height;	//if you want a gap between the checkboxes then + offset
			} 
    		
			return new System.Drawing.Point(5, offsetY);
		} 
		#endregion
	}
}
