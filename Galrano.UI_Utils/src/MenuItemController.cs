using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galrano.UI_Utils
{
	/// <summary>
	/// This class provides some methods to simplify the handling of a menu item. 
	/// </summary>
	public class MenuItemController
	{
		/// <summary>
		/// The instance of the menu item, this controller works with.
		/// </summary>
		private MenuItem menuItem = null;

		/// <summary>
		/// menuItem must not be null, or AddMenuItem throws NullReferenceException.
		/// </summary>
		public MenuItemController(MenuItem menuItem) 
		{ 
			this.menuItem = menuItem;
		} 
		
		/// <summary>
		/// This method adds a menu item onto the menu item.
		/// </summary>
		/// <param name="name">Name of the item.</param>
		/// <param name="text">Text that gets displayed to the user.</param>
		/// <param name="handler">Handler that gets called when the user activates this element.</param>
		/// <param name="ignore">Remove mnemonic char '&'?</param>
		public void AddMenuItem( string name, 
			string text,
			EventHandler handler,
			bool ignore,
			Image img) 
		{ 
			CustomMenuItem newMenuItem = new CustomMenuItem ( name, 
				text, 
				null, 
				handler,
				ignore,
				img) ;
    		
			// A constructor never returns null, so the item is always added.
			if (null != newMenuItem)
			{ 
				menuItem.MenuItems.Add ( newMenuItem );
			} 
		} 
	}
}
