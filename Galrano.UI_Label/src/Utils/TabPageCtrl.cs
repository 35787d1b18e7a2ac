using System.Windows.Forms;
using Galrano.Interfaces;
using Galrano.UI_Label.Controls;

namespace Galrano.UI_Label.Utils
{
	/// <summary>
	/// Keeps the catalogue tabs of the main form's tab control: one MyTabPage per catalogue
	/// file, found by the file path it holds in Name. Singleton.
	/// </summary>
	public sealed class TabPageCtrl
	{
		private static TabPageCtrl theInstance = null;
		private MyTabControl tabControl = null;

		private TabPageCtrl()
			{}

		public static TabPageCtrl Instance()
		{
			if (theInstance == null)
			{
				theInstance = new TabPageCtrl();
			}
			return theInstance;
		}

		public void SetTabControl(MyTabControl tabControl)
		{
			this.tabControl = tabControl;
		}

		public MyTabControl GetTabControl()
		{
			return tabControl;
		}

		/// <summary>
		/// A new tab showing the catalogue's data view; it becomes the selected tab.
		/// </summary>
		public void AddTabPage(IModel model, string file)
		{
			MyTabPage page = new MyTabPage();
			page.SetModel(model, file);
			tabControl.AddTabPage(page);
		}

		public MyTabPage FindTabPage(string file)
		{
			foreach (MyTabPage page in tabControl.TabPages)
			{
				if (page.Name == file)
				{
					return page;
				}
			}
			return null;
		}

		public void RemoveTabPage(TabPage page)
		{
			tabControl.TabPages.Remove(page);
		}

		/// <summary>
		/// Captions again in the current language: the business unit's name in the catalogue's
		/// own texts.
		/// </summary>
		public void InitTabPageNames()
		{
			foreach (MyTabPage page in tabControl.TabPages)
			{
				IModel model = (IModel)page.Tag;
				page.Text = model.GetAppTextRessources().GetValue(model.GetBusinessUnit().Name);
			}
		}
	}
}
