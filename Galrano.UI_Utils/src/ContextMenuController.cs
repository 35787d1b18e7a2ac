using System;
using System.Windows.Forms;

namespace Galrano.UI_Utils
{
	/// <summary>
	/// Provides methods to fill and control a context menu.
	/// </summary>
	public class ContextMenuController
	{
		#region Attributes
		/// <summary>
		/// Gets set by the constructor.
		/// </summary>
		private ContextMenu contextMenu = null;
		#endregion
		
		/// <summary>
		/// contextMenu may be null. In that case FindMenuItem returns null and the lookup-based
		/// methods do nothing.
		/// </summary>
		public ContextMenuController(ContextMenu contextMenu) 
		{ 
			this.contextMenu = contextMenu;
		} 
		
		/// <summary>
		/// This method adds a menu item to the context menu.
		/// </summary>
		/// <param name="menue">Instance of the context context menu.</param>
		/// <param name="name">Name of the item.</param>
		/// <param name="text">Text that gets displayed to the user.</param>
		/// <param name="handler">Handler that gets called when the user activates this element.</param>
		/// <param name="ignore"></param>
		public void AddContextMenueItem( ContextMenu menue, 
			string name,
			string text, 
			EventHandler handler,
			bool ignore) 
		{ 
			// Add menu items here containing toolTips  
			CustomMenuItem newMenuItem = 
				new CustomMenuItem( name, text, null, handler, ignore, null ) ;
    		
			// The item goes into the menu passed as an argument, not into the menu held by this
			// controller.
			menue.MenuItems.Add ( newMenuItem );

			return;
		} 

		/// <summary>
		/// Adds a custom item to a menu item.
		/// </summary>
		/// <param name="menueItem">Root of the new item.</param>
		/// <param name="name">The key name of the new item.</param>
		/// <param name="text">Text to display on the menu.</param>
		/// <param name="handler">The click handler for the item.</param>
		/// <param name="ignore"></param>
		public void AddContextMenueItem( string menueItem,
			string name,
			string text, 
			EventHandler handler,
			bool   ignore)
		{ 
			// Only top-level entries are searched, so a nested parent name is not found and no
			// item is added.
			CustomMenuItem elem = 
				this.FindMenuItem( menueItem );
    		
			if (null != elem)
			{ 
				CustomMenuItem newMenuItem = 
					new CustomMenuItem( name, text, null, handler, ignore, null );
    				
				elem.MenuItems.Add ( newMenuItem );
			} 
		} 

		/// <summary>
		/// Enable or disabled a menu item.
		/// </summary>
		/// <param name="name">The key name of the item.</param>
		/// <param name="enabled">True or false?</param>
		public void EnableMenuItem( string name, bool enabled) 
		{ 
			MenuItem elem = this.FindMenuItem( name );
    		
			// An unknown name is silently ignored.
			if (null != elem) {	elem.Enabled = enabled;	} 
		} 

		#region FindMenuItem
		/// <summary>
		/// Searches through a menu and tries to find a specific item.
		/// </summary>
		/// <param name="item">The wanted item.</param>
		/// <returns>Instance of a menu item or null if not found.</returns>
		public CustomMenuItem FindMenuItem ( string item ) 
		{ 
			if (null != this.contextMenu)
			{ 
				// Every top-level entry is cast to CustomMenuItem. A plain MenuItem in this menu
				// throws InvalidCastException.
				foreach ( CustomMenuItem menuItem in this.contextMenu.MenuItems )
				{ 
					if ( item == menuItem.Name ) { return menuItem; } 
				} 
			} 
    		
			return null; 
		} 
		#endregion
	}
}
