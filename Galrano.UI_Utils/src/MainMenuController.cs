using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using Galrano.Utils;

namespace Galrano.UI_Utils
{
	/// <summary>
	/// This class provides several methods to initialize and use a standard main menu.
	/// </summary>
	public class MainMenuController
	{
		#region Attributes
		/// <summary>
		/// Gets set by the constructor.
		/// </summary>
		private MainMenu mainMenu = null;
		#endregion
		
		public MainMenuController(MainMenu mainMenu) 
		{ 
			this.mainMenu = mainMenu;
		} 

		#region Create MainMenuItem

		/// <summary>
		/// This method creates a new menu item at the main menu. It should be used to
		/// create menu groups like "File" or "Edit".
		/// </summary>
		/// <param name="name">Name of this group.</param>
		/// <param name="text">Text that gets displayed.</param>
		public void CreateMainMenuItem( 
			string name,
			string text,
			bool ignore ) 
		{ 
			CustomMenuItem menuItem = 
				new CustomMenuItem ( name, text, null, null, ignore, null ) ;

			// With no main menu the item is created and then dropped.
			if ( null != this.mainMenu )
			{ 
				this.mainMenu.MenuItems.Add (menuItem);
			} 
		} 
		#endregion
		
		#region CreateMenuItem

		/// <summary>
		/// Creates a menu item under a specified menu group.
		/// </summary>
		/// <param name="rootItem">The name of the group.</param>
		/// <param name="name">The name of the new item.</param>
		/// <param name="text">Displayed text.</param>
		/// <param name="handler">Null or UI handler.</param>
		/// <param name="img">Image of the item, can be null.</param>
		public void CreateMenuItem( string rootItem,
			string name,
			string text,
			EventHandler handler,
			bool ignore,
			Image img)
		{ 
			// An unknown group gives null, and the overload below then adds nothing.
			MenuItem elem = this.FindMenuItem( rootItem );
			this.CreateMenuItem( elem, name, text, handler, ignore, img );
		} 

		/// <summary>
		/// Creates a new menu item on the menu.
		/// </summary>
		/// <param name="rootItem">Root of the item.</param>
		/// <param name="name">Name of the item.</param>
		/// <param name="text">Text to display.</param>
		/// <param name="handler">Handler method, can be null.</param>
		/// <param name="img">Image of the item, can be null.</param>
		public void CreateMenuItem( 
			MenuItem rootItem,
			string name,
			string text,
			EventHandler handler,
			bool ignore,
			Image img ) 
		{ 
			// A null root is ignored rather than raising an error.
			if ( null != rootItem )
			{ 
				CustomMenuItem menuItem = 
					new CustomMenuItem ( name, text, null, handler, ignore, img );
				rootItem.MenuItems.Add( menuItem );
			} 
		} 
		#endregion

		#region EnableMenuItem

		/// <summary>
		/// Enables or disables a menu item.
		/// </summary>
		/// <param name="name">Key name of the menu item</param>
		/// <param name="enabled">True or false?</param>
		public void EnableMenuItem( string name, bool enabled) 
		{ 
			// Every match is switched, since the same name may exist under several groups.
			ArrayList itemList = this.FindMenuItems( name ); 
			
			foreach ( MenuItem menuItem in itemList )
			{ 
				menuItem.Enabled = enabled; 
			} 
		} 
		#endregion

		#region FindMenuItem
		
		#region FindMenuItem(string theItem)
		/// <summary>
		/// Finds a menu item in a main menu based on its unique name (not text)
		/// </summary>
		/// <param name="theItem">Name of the item.</param>
		/// <returns>Instance of the wanted menu item or null if item not found.</returns>
		public CustomMenuItem FindMenuItem( string theItem) 
		{ 
			if (null != this.mainMenu)
			{ 
				foreach ( CustomMenuItem menuItem in this.mainMenu.MenuItems )
				{ 
					// The search is depth-first in menu order, and the first match wins. A plain
					// MenuItem anywhere in the tree throws on the cast.
					if ( theItem == menuItem.Name ) { return menuItem; } 

					CustomMenuItem result = this.SearchMenu( menuItem, theItem );
					if (null != result) { return result; } 
				} 
			} 
			return null;
		} 

		#endregion
		
		#region FindMenuItems
		/// <summary>
		/// Finds all menu items which match the name. There could be more than 
		/// one because of the subitems.
		/// </summary>
		/// <param name="theItem">The item to search for.</param>
		/// <returns>ArrayList with the results.</returns>
		public ArrayList FindMenuItems( string theItem ) 
		{ 
			ArrayList listResult = new ArrayList();
			if (null != this.mainMenu)
			{ 
				foreach ( CustomMenuItem menuItem in this.mainMenu.MenuItems )
				{ 
					// This collects at most one top-level match plus the first nested match per
					// group, not every nested duplicate.
					if ( theItem == menuItem.Name ) { listResult.Add(menuItem); } 

					CustomMenuItem result = this.SearchMenu( menuItem, theItem );
					if (null != result) { listResult.Add(result); } 
				} 
			} 
			return listResult;
		} 

		#endregion
	
		#region FindMenuItem(MenuItem rootItem, string theItem)
		/// <summary>
		/// Finds child menu items below a specific menu item with the wanted name.
		/// </summary>
		/// <param name="rootItem">Start search here.</param>
		/// <param name="theItem">Gets searched.</param>
		/// <returns>Instance of the wanted item or null if not found.</returns>
		public CustomMenuItem FindMenuItem( MenuItem rootItem, string theItem ) 
		{ 
			if ( null != rootItem )
			{ 
				foreach ( CustomMenuItem menuItem in rootItem.MenuItems )
				{ 
					if ( theItem == menuItem.Name ) { return menuItem; } 

					CustomMenuItem result = this.SearchMenu( menuItem, theItem );
					if (null != result) { return result; } 
				} 
			} 
			return null;
		} 

		#endregion

		#endregion

		#region GetChildMenuItems
		
		public Menu.MenuItemCollection GetChildMenuItems(string name)
		{
			MenuItem item = this.FindMenuItem( name );
			if ( null != item)
			{ 
				return item.MenuItems;
			} 
			// Returns null, not an empty collection, when the name is unknown.
			return null;
		} 
		#endregion
		
		#region SearchMenu
		/// <summary>
		/// This method is searching the SubMenus of a MenuItem for a menu entry using recursion.
		/// </summary>
		/// <param name="item">Where do you want to search, too.</param>
		/// <param name="theItem">Wich element is in search?</param>
		/// <returns>Instance of the wanted menu item or null if not found.</returns>
		public CustomMenuItem SearchMenu( CustomMenuItem item, string theItem ) 
		{ 
			// Recurses through all levels, stops at the first hit and returns null when nothing
			// matches.
			foreach ( CustomMenuItem subItem in item.MenuItems )
			{ 
				if ( theItem == subItem.Name ) { return subItem; } 
				
				CustomMenuItem result = this.SearchMenu( subItem, theItem );
				if (null != result) { return result; } 
			} 
			return null;
		} // end SearchMenu 
		#endregion

		#region ClearMenuItems
		
		#region ClearMenuItems(string)
		public void ClearMenuItems(string menuItem)
		{ 
			MenuItem item = this.FindMenuItem( menuItem );
			this.ClearMenuItems(item); 
		} 
		#endregion

		#region ClearMenuItems(MenuItem)
		public void ClearMenuItems(MenuItem menuItem)
		{ 
			if (null != menuItem)
			{ 
				// Only the children are removed. The item itself stays in the menu.
				menuItem.MenuItems.Clear();
			} 
		} 
		#endregion
		
		#endregion
		
		#region CheckMenuItem
		/// <summary>
		/// This method sets the check state of the selected entry of a menu item
		/// and optionally unchecks all other entries.
		/// </summary>
		/// <param name="menuItem">Under which menu.</param>
		/// <param name="selItem">Wich entry is marked?</param>
		/// <param name="check">New check state of the selected entry.</param>
		/// <param name="uncheckOther">Shall other entries get unchecked?</param>
		public void CheckMenuItem( MenuItem menuItem,
			string selItem,
			bool check,
			bool uncheckOther)
		{ 
			if ( null != menuItem )
			{ 
				// Only direct children are visited. With uncheckOther false, the other entries
				// keep their state.
				foreach (CustomMenuItem item in menuItem.MenuItems)
				{ 
					if (selItem == item.Name )
					{ 
						item.Checked = check;
					} 
					else if (uncheckOther)
					{ 
						item.Checked = false;
					} /* end if */
				} /* end foreach */
			} /* end if */
		} // end CheckMenuItem
		#endregion

		#region CheckMenuItem(string name, ...)
		/// <summary>
		/// This method sets the check state of the selected entry of a menu item
		/// and optionally unchecks all other entries.
		/// </summary>
		/// <param name="menuItem">Under which menu.</param>
		/// <param name="selItem">Wich entry is marked?</param>
		/// <param name="check">New check state of the selected entry.</param>
		/// <param name="uncheckOther">Shall other entries get unchecked?</param>
		public void CheckMenuItem( string menuItem,
			string selItem,
			bool check,
			bool uncheckOther)
		{ 
			// An unknown name gives null, which makes the call a no-op.
			CustomMenuItem item = this.FindMenuItem( menuItem );
			this.CheckMenuItem( item, selItem, check, uncheckOther );
		} // end CheckMenuItem
		#endregion
	}
}
