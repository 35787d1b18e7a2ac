using System;
using System.Collections;
using System.Windows.Forms;
using Galrano.Utils;
using Galrano.Interfaces;

namespace Galrano.UI_Utils
{
	/// <summary>
	/// Summary description for LanguageSwitcher.
	/// </summary>
	public class LanguageSwitcher
	{
		#region public static methods
		/// <summary>
		/// Rebuilds the ignore list before walking the tree, so the type set is always current when
		/// a form is translated. Only children of the passed control get captions; the control's
		/// own Text is left unchanged.
		/// </summary>
		public static void InitControlsText(Control control)
		{
			//
			// init list of to be ignored controls
			//
			InitIgnoreList();
			InitControlText(control);
		}
		/// <summary>
		/// Translates each top-level item by its Name, then recurses into its submenus. A null menu
		/// is a no-op.
		/// </summary>
		public static void InitMenuText(Menu menu)
		{
			if (null == menu)
				return;
			// initializes all MenuItems of the passed Menu object
			foreach (CustomMenuItem cItem in menu.MenuItems)
			{	
				// The foreach casts every item to CustomMenuItem, so a plain MenuItem in the menu
				// throws InvalidCastException here and nothing catches it.
				if (!cItem.Ignore)
					cItem.Text = UITextRes.Instance().GetValue(cItem.Name);
				// call recursive method
				InitMenuText(cItem);
			}
		}
		/// <summary>
		/// recursive method
		/// 
		/// initializes the passed menuItem with the corresponding
		/// Text value and calls this method recursively for
		/// every submenu item
		/// </summary>
		/// <param name="menuItem">CustomMenuItem</param>
		public static void InitMenuText(CustomMenuItem menuItem) 
		{
			if (null == menuItem) 
				return;
			// Items flagged Ignore keep their caption, but their submenus are still walked below.
			if (!menuItem.Ignore)
				menuItem.Text = uiTextRes.GetValue(menuItem.Name);
			foreach (CustomMenuItem cItem in menuItem.MenuItems) 
			{
				InitMenuText(cItem);
			}
		}
		/// <summary>
		/// Same as InitMenuText for a single item: the passed item's own caption is left alone and only
		/// its children and their descendants are translated.
		/// </summary>
		public static void InitMenuItemText(MenuItem menuItem)
		{
			if (null == menuItem)
				return;			

			foreach (CustomMenuItem cItem in menuItem.MenuItems)
			{	
				if (!cItem.Ignore)
					cItem.Text = uiTextRes.GetValue(cItem.Name);
				// call recursive method
				InitMenuText(cItem);
			}
		}
		#endregion
		#region private static methods
		/// <summary>
		/// Any exception stops translation of the remaining siblings at this level and is only
		/// logged, so a form can end up partly translated.
		/// </summary>
		private static void InitControlText(Control control)
		{
			if (null == control)
				return;

			//
			// init all Controls of the passed Control 
			//
			try 
			{
				foreach (Control ctrl in control.Controls) 
				{
					// Ignored types and their subclasses keep their text, and so do their toolbar
					// buttons. Their children are still visited by the recursive call below.
					if (!CheckIgnoreControl(ctrl)) 
					{
						// Controls whose Name starts with the ignore key keep their designer text,
						// but their toolbar buttons and children are still handled.
						if (!ctrl.Name.StartsWith(Defines.ignoreKey))
							ctrl.Text = uiTextRes.GetValue(ctrl.Name);
						//
						// if the passed control is a type of toolbar
						// than init all buttons of this toolbar
						//
						if (typeof(ToolBar) == ctrl.GetType()) 
						{ 
							foreach (ToolBarButton tbb in ((ToolBar) ctrl).Buttons)
							{
								if (null != tbb.Tag)
								{
									// A button's Tag holds its text key. An empty Tag or one with
									// the ignore prefix leaves the tooltip unchanged.
									string key = Convert.ToString(tbb.Tag);
									if (("" !=key) && !key.StartsWith(Defines.ignoreKey))
										tbb.ToolTipText = uiTextRes.GetValue(key);
								}
							}
						}
					}
					// 
					// look if there are Controls stored in this Control
					// and call this method recursively
					//
					InitControlText(ctrl);
				}
			}
			catch (Exception ex) 
			{
				Logger.Instance().Log(Logger.Severity.Error, "LanguageSwitcher::InitControlsText()");
				Logger.Instance().Log(Logger.Severity.Error, Convert.ToString(ex.Message));
			}
		}
		private static bool CheckIgnoreControl(Control theControl) 
		{
			foreach (Type type in ignoredControls)
			{
				// Subclasses count as ignored too, so every UserControl- or Panel-derived control
				// keeps its own Text.
				if (type == theControl.GetType() || theControl.GetType().IsSubclassOf(type))
					return true;
			}
			return false;
		}
		private static void InitIgnoreList()
		{
			//
			// here we can store special types of controls 
			// that shall be ignored in all the methods of this class
			//
			ignoredControls.Clear();
			ignoredControls.Add(typeof(TextBox));
			ignoredControls.Add(typeof(ListBox)); 
			ignoredControls.Add(typeof(ComboBox)); 
			ignoredControls.Add(typeof(TreeView)); 
			ignoredControls.Add(typeof(PictureBox));
			ignoredControls.Add(typeof(UserControl)); 
			ignoredControls.Add(typeof(Splitter));
			ignoredControls.Add(typeof(Panel));
			ignoredControls.Add(typeof(RichTextBox));
			ignoredControls.Add(typeof(DataGrid));
			ignoredControls.Add(typeof(StatusBar)); 
			ignoredControls.Add(typeof(TabControl));
			ignoredControls.Add(typeof(ListView));
			ignoredControls.Add(typeof(SymbolInfo));
			ignoredControls.Add(typeof(NumericUpDown));
		}
		#endregion

		#region member
		private static ArrayList ignoredControls = new ArrayList();
		private static UITextRes uiTextRes = UITextRes.Instance();
		#endregion
	}
}
