/*
 * Builds and runs the main window of a label document editor. Init loads the settings and sets a
 * default language. It then starts a timed splash screen on its own thread and registers draw,
 * move and size helpers for each shape type. Next it creates the managers and the main form, wires
 * the selection and tab filters, and builds the main menu along with separate Edit-menu and
 * context-menu templates for labels, shapes and pages. Run then starts the message loop, after
 * which events drive everything: a selection change decides which template becomes the live Edit
 * and context menu, and item states follow selection counts. The handlers share curSelection,
 * which stops the same menu from being loaded twice, and cmenuCtrl, which controls whichever
 * context menu was last built or loaded.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using Galrano.UI_Utils;
using Galrano.UI_Label;
using Galrano.UI_Label.Controls;
using Galrano.UI_Label.Utils;
using Galrano.UI_Label.SplashScreen;
using Galrano.Interfaces;
using Galrano.Document;
using Galrano.Model;
using Galrano.Utils;
using Galrano.Label_Utils;

namespace Galrano.AppManager
{
	/// <summary>
	/// Init must be called before Run, because Run uses ui_Main, and ui_Main is only created in
	/// Init.
	/// </summary>
	public class AppManagerLabel
	{
		/// <summary>
		/// Main form, created in Init; every menu handler delegate is bound to its methods, so it
		/// must exist before any menu is built.
		/// </summary>
		private UI_Main ui_Main = null;
		private IModelManager modelManager = null;
		private IDocumentManager documentManager = null;
		private IEventManager eventMgr = null;
		private MouseHandling mouseHandling = null;
		/// <summary>
		/// Controls the main menu bar; it is replaced each time InitMenu runs, including on a
		/// language change.
		/// </summary>
		private MainMenuController menuCtrl = null;
		/// <summary>
		/// Reassigned by each Init*Menu method and only used while that template is being filled.
		/// </summary>
		private MenuItemController menuItemCtrl = null;
		private LabelSettings settings = LabelSettings.Instance();
		private TabPageCtrl tabPageCtrl = TabPageCtrl.Instance();
		/// <summary>
		/// Points at the controller of the context menu most recently built or loaded, so every
		/// context-menu enable call lands on that one menu only.
		/// </summary>
		private ContextMenuController cmenuCtrl = null; 
		private MainMenu mainMenu = null;
		/// <summary>
		/// Edit-menu templates for labels, shapes and pages; their items are cloned into the live
		/// Edit menu by SetEditMenu.
		/// </summary>
		private CustomMenuItem mLabelMenu = null;
		private CustomMenuItem mShapeMenu = null;
		private CustomMenuItem mPageMenu = null;
		/// <summary>
		/// Context menus for labels, shapes and pages; the Load*Menu methods hand one of them to
		/// the main form.
		/// </summary>
		private ContextMenu cLabelMenu = null;
		private ContextMenu cShapeMenu = null;
		private ContextMenu cPageMenu = null;
		private UIToolBox uiTools = null;
		/// <summary>
		/// Kind of selection whose menus are currently live: typeof(ILabel), typeof(IShape),
		/// typeof(IPage), or null when none is loaded, which forces the next Load*Menu call to swap
		/// menus.
		/// </summary>
		private Type curSelection = null;
		/// <summary>
		/// Language last applied by OnLanguageChanged; it starts as null, so the first language
		/// change with a non-null language always rebuilds the menus.
		/// </summary>
		private string curLanguage = null;

		/// <summary>
		/// Only logs; all setup happens in Init.
		/// </summary>
		public AppManagerLabel()
		{
			Logger.Instance().Log(Utils.Logger.Severity.Debug, "AppManagerLabel::AppManagerLabel()");
		}

		public void Init()
		{
			Logger.Instance().Log(Utils.Logger.Severity.Debug, "AppManagerLabel::Init()");
			// Settings Datei laden
			LabelSettings settings = LabelSettings.Instance();
			// Settings must be loaded and the language defaulted before the splash thread starts,
			// because ShowSplash picks the German or English splash from the language.
			settings.Load();
			CheckLanguage(settings);
			// initialisiere Language Text
			AppTextRes.Instance().InitLanguage(settings.Language);
			RunSplashThread();
			// Shape helpers are registered before any model or document manager is created.
			ShapeToolBox shapeTools = ShapeToolBox.Instance();
			InitShapeTools(shapeTools);
			ModelToolBox modelTools = ModelToolBox.Instance();
			modelManager = ModelManager.Instance();
			documentManager = DocumentManager.Instance();
			eventMgr = new EventManager();
			uiTools = UIToolBox.Instance();
			// The tool box receives the model, document and event managers so that other
			// components can reach them through it.
			uiTools.SetModelManager(modelManager);
			uiTools.SetDocumentManager(documentManager);
			uiTools.SetEventManager(eventMgr);
			mouseHandling = new MouseHandling();
			// The main form needs the mouse handling object before the filters are wired, because
			// InitEventFilter registers the selection filter on that same object.
			ui_Main = new UI_Main();
			ui_Main.SetMouseHandling(mouseHandling);
			MyTabControl tabControl = new MyTabControl();
			// The tab page controller uses the form's own tab control.
			tabPageCtrl.SetTabControl(ui_Main.GetTabControl());
			// Filters must be stored in the event manager before InitEvents, since InitEvents
			// looks them up by key to attach this class's handlers.
			InitEventFilter();
			InitEvents();
			// The main menu is built before the three templates; each template build reassigns
			// cmenuCtrl, so after Init it refers to the page context menu.
			InitMenu();
			InitLabelMenu();
			InitShapeMenu();
			InitPageMenu();
		}

		/// <summary>
		/// Connects raw mouse selection changes and tab selection changes to two filters, and
		/// stores each filter in the event manager under its key so later code can fetch it.
		/// </summary>
		private void InitEventFilter()
		{
			if(eventMgr!=null)
			{
				IEventFilter selectionFilter = new SelectionFilter();
				if(mouseHandling!=null)
				{
					mouseHandling.RegisterEventHandler(new SelectionChange(selectionFilter.OnEventFired));
				}
				eventMgr.AddEventFilter(Interfaces.Defines.mouseSelectionFilter,selectionFilter);
				IEventFilter tabSelectionFilter = new TabSelectionFilter();
				MyTabControl tabControl = ui_Main.GetTabControl();
				if(tabControl!=null)
				{
					tabControl.RegisterEventHandler(new TabSelectionChange(tabSelectionFilter.OnEventFired));
				}
				eventMgr.AddEventFilter(Interfaces.Defines.tabSelectionFilter,tabSelectionFilter);
			}
		}

		/// <summary>
		/// Only args[0] is used, as a file to open at startup; any other arguments are ignored.
		/// Application.Run blocks until the main form closes.
		/// </summary>
		public void Run(string[] args)
		{
			Logger.Instance().Log(Utils.Logger.Severity.Debug, "AppManagerLabel::Run()");
			Application.ThreadException += 
				new System.Threading.ThreadExceptionEventHandler (Application_ThreadException);
			if(args.Length>0)
			{
				ui_Main.SetStartUpFile(args[0]);
			}
			Application.Run(ui_Main);		
		}

		/// <summary>
		/// Rethrows the caught UI-thread exception from inside the handler, so it propagates out of
		/// the message loop instead of stopping here.
		/// </summary>
		private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
		{
			throw e.Exception;
		}

		/// <summary>
		/// Shows the splash on its own thread so that Init can keep building the managers and menus
		/// while the splash is visible.
		/// </summary>
		private void RunSplashThread() 
		{
			Logger.Instance().Log(Utils.Logger.Severity.Debug, "AppManagerLabel::RunSplashThread()");
			Thread splashThread = 
				new Thread(new ThreadStart(ShowSplash));
			splashThread.Priority = System.Threading.ThreadPriority.AboveNormal;
			splashThread.Start();
		}

		/// <summary>
		/// Runs on the splash thread: it shows the splash, sleeps for the configured time and then
		/// closes it. The German splash is chosen only when the language is exactly "deutsch";
		/// every other value gives the English one.
		/// </summary>
		private void ShowSplash() 
		{
			Logger.Instance().Log(Utils.Logger.Severity.Debug, "AppManagerLabel::ShowSplash()");
			ISplashScreen splash;
			if("deutsch"==settings.Language)
			{
				splash = new Splash_DE();
			}
			else
			{
				splash = new Splash_EN();
			}
			splash.Show();
			System.Threading.Thread.Sleep(GetTimerDuration());
			splash.Close();		
		}
		/// <summary>
		/// Clamps negative durations to zero, for example -500 becomes 0. Thread.Sleep throws on
		/// negative values other than -1, and -1 would block forever.
		/// </summary>
		private int GetTimerDuration()
		{
			int milliseconds = settings.SplashDuration;
			if(milliseconds<0)
			{
				milliseconds = 0;
			}
			return milliseconds;
		}
		#region event handling
		/// <summary>
		/// Attaches this class's handlers to the settings object, the event filters and the main
		/// form. The null checks on filters skip registration when nothing is stored under that
		/// key.
		/// </summary>
		private void InitEvents()
		{
			Logger.Instance().Log(Utils.Logger.Severity.Debug, "AppManagerLabel::InitEvents()");
			if(settings != null)
			{
				settings.RegisterEventHandler(new LanguageChange(OnLanguageChanged));
				settings.RegisterEventHandler(new SettingsChange(OnSettingsChanged));
			}
			if(eventMgr!=null)
			{
				IEventFilter selectionFilter = eventMgr.GetEventFilter(Interfaces.Defines.mouseSelectionFilter);
				if(selectionFilter!=null)
				{
					selectionFilter.RegisterEventHandler(new EventFilterHandler(OnSelectionChanged));
				}
				IEventFilter docChangeFilter = eventMgr.GetEventFilter(Interfaces.Defines.documentChangeFilter);
				if(docChangeFilter!=null)
				{
					docChangeFilter.RegisterEventHandler(new EventFilterHandler(OnDocumentChanged));
				}
			}
			if(ui_Main != null)
			{
				ui_Main.RegisterEventHandler(new PageSelectionChange(OnPageSelectionChanged));
				ui_Main.RegisterEventHandler(new UndoTableChange(OnUndoTableChanged));
			}
		}

		/// <summary>
		/// Rebuilds the language-dependent UI only when the language actually differed from the
		/// last applied one. The main menu and page template are rebuilt, and view items and tab
		/// names are refreshed. Clearing curSelection makes OnSelectionChanged reload the Edit and
		/// context menus, so label and shape menus get their text re-applied through
		/// LanguageSwitcher too.
		/// </summary>
		private void OnLanguageChanged()
		{
			if(curLanguage != settings.Language)
			{
				Cursor.Current = Cursors.WaitCursor;
				AppTextRes.Instance().InitLanguage(settings.Language);
				UITextRes.Instance().InitLanguage(settings.Language);
				InitMenu();
				InitPageMenu();
				// InitMenu leaves the View submenu empty; the form fills it again here.
				ui_Main.InitViewMenu(menuCtrl.FindMenuItem("mi_View"));
				tabPageCtrl.InitTabPageNames();
				curLanguage = settings.Language;
				curSelection = null;
				OnSelectionChanged();
				Cursor.Current = Cursors.Arrow;
			}
		}

		/// <summary>
		/// Refreshes the form's data and rebuilds the recent-files submenu from the settings' file
		/// list.
		/// </summary>
		private void OnSettingsChanged()
		{
			ui_Main.UpdateData();
			InitRecentFiles();
		}
		/// <summary>
		/// Chooses the live menu by priority: labels over shapes over pages. Example: two labels
		/// and three shapes selected loads the label menu and enables the append items; no labels
		/// or shapes in a one-page document loads the page menu with navigation disabled. If either
		/// list is null, only the undo and redo items are updated.
		/// </summary>
		private void OnSelectionChanged()
		{
			ArrayList labels = mouseHandling.GetSelectedLabels();
			ArrayList shapes = mouseHandling.GetSelectedShapes();
			// Starts as an empty list so the Count check below works when no document is open.
			ArrayList pages = new ArrayList();
			if(uiTools.GetDocument()!=null)
			{
				pages = uiTools.GetDocument().GetPages();
			}
			if(labels!=null && shapes!= null)
			{
				if(labels.Count>0)
				{
					LoadLabelMenu();
					EnableLabelMenuItems(labels);
					EnableLabelToolBarItems(labels);
				}
				else if(shapes.Count>0)
				{
					LoadShapeMenu();
					EnableShapeMenuItems(shapes);
				}
				else if(pages.Count>0)
				{
					LoadPageMenu();
					EnablePageMenuItems(pages);
				}
				else
				{
					// No labels, shapes or pages: disables the append buttons and the shape items.
					// EnableLabelMenuItems returns immediately on null, so it leaves the label
					// items unchanged.
					EnableLabelToolBarItems(null);
					EnableLabelMenuItems(null);
					EnableShapeMenuItems(null);
				}

			}
			EnableUndoRedoMenuItems();
		}

		/// <summary>
		/// Loads the page menu no matter what else is selected, then updates page and undo/redo
		/// states.
		/// </summary>
		private void OnPageSelectionChanged(ArrayList pages)
		{
			LoadPageMenu();
			EnablePageMenuItems(pages);
			EnableUndoRedoMenuItems();
		}

		private void OnUndoTableChanged()
		{
			EnableUndoRedoMenuItems();
		}

		/// <summary>
		/// A missing document passes an empty list, which disables every page item together with
		/// save, print and the document toolbar buttons.
		/// </summary>
		private void OnDocumentChanged()
		{
			IDocument doc = uiTools.GetDocument();
			if(doc!=null)
			{
				EnablePageMenuItems(doc.GetPages());
				EnableDocumentMenuItems(true);
				EnableDocumentToolBarItems(true);
			}
			else
			{
				EnablePageMenuItems(new ArrayList());
				EnableDocumentMenuItems(false);
				EnableDocumentToolBarItems(false);
			}
		}

		#endregion
		#region menu handling
		/// <summary>
		/// Creates a fresh MainMenu on each call. Submenus are looked up by key after creation,
		/// cleared, and then filled, so the build can be repeated on a language change.
		/// </summary>
		private void InitMenu()
		{
			//	Menüsysteme erzeugen
			mainMenu = new MainMenu();		
			menuCtrl = new MainMenuController(mainMenu);
			menuCtrl.CreateMainMenuItem("mi_File","mi_File",false);
			menuCtrl.CreateMainMenuItem("mi_Edit","mi_Edit",false);
			menuCtrl.CreateMainMenuItem("mi_Language","mi_Language",false);
			menuCtrl.CreateMainMenuItem("mi_View","mi_View",false);
			menuCtrl.CreateMainMenuItem("mi_Special","mi_Special",false);
			menuCtrl.CreateMainMenuItem("mi_Help","mi_Help",false);
			menuCtrl.CreateMainMenuItem("","",true);
			CustomMenuItem menu_File = menuCtrl.FindMenuItem("mi_File");
			menuCtrl.ClearMenuItems(menu_File);
			// Menu images come from the form's image list by index; GetImage returns null for
			// indices past its end.
			menuCtrl.CreateMenuItem(menu_File,null,"mi_New",
				new EventHandler(ui_Main.mi_New_Click),false,GetImage(0));
			menuCtrl.CreateMenuItem(menu_File,null,"mi_Open",
				new EventHandler(ui_Main.mi_Open_Click),false,GetImage(1));
			menuCtrl.CreateMenuItem(menu_File,null,"mi_Save",
				new EventHandler(ui_Main.mi_Save_Click),false,GetImage(2));
			menuCtrl.CreateMenuItem(menu_File,null,"mi_SaveAs",
				new EventHandler(ui_Main.mi_SaveAs_Click),false,null);
			menuCtrl.CreateMenuItem(menu_File,null,"mi_Close",
				new EventHandler(ui_Main.mi_Close_Click),false,null);
			
			menuCtrl.CreateMenuItem(menu_File,null,"-",null,true,null);
			menuCtrl.CreateMenuItem(menu_File,null,"mi_PrinterAdjustment",
				new EventHandler(ui_Main.mi_PrinterAdjustment_Click),
				false,null);
			menuCtrl.CreateMenuItem(menu_File,null,"mi_PageSetup",
				new EventHandler(ui_Main.mi_PageSetup_Click),false,null);
			menuCtrl.CreateMenuItem(menu_File,null,"mi_PrintPreview",
				new EventHandler(ui_Main.mi_PrintPreview_Click),false,
				GetImage(3));
			menuCtrl.CreateMenuItem(menu_File,null,"mi_Print",
				new EventHandler(ui_Main.mi_Print_Click),false,
				GetImage(4));
			menuCtrl.CreateMenuItem(menu_File,null,"-",null,true,null);
			menuCtrl.CreateMenuItem(menu_File,null,"mi_RecentFiles",null,false,null);
			menuCtrl.CreateMenuItem(menu_File,null,"-",null,true,null);
			menuCtrl.CreateMenuItem(menu_File,null,"mi_Exit",
				new EventHandler(ui_Main.mi_Exit_Click),false,null);
			// Fills the recent-files entry just created above; it must come after that entry
			// exists, because InitRecentFiles finds it by key.
			InitRecentFiles();

			CustomMenuItem menu_Language = menuCtrl.FindMenuItem("mi_Language");
			menuCtrl.ClearMenuItems(menu_Language);
			UITextRes uiTextRes = UITextRes.Instance();
			// One item per available language; the current language's item is then checked.
			foreach(string item in uiTextRes.GetLanguages())
			{
				menuCtrl.CreateMenuItem(menu_Language,null,item,
					new EventHandler(ui_Main.mi_Language_Click),true,null);
			}
			menuCtrl.CheckMenuItem(menu_Language,LabelSettings.Instance().Language,
				true,true);
			CustomMenuItem menu_Special = menuCtrl.FindMenuItem("mi_Special");
			menuCtrl.ClearMenuItems(menu_Special);
			menuCtrl.CreateMenuItem(menu_Special,null,"mi_ImportFile",
				new EventHandler(ui_Main.mi_ImportFile_Click),false,null);
			menuCtrl.CreateMenuItem(menu_Special,null,"mi_ImportData",
				new EventHandler(ui_Main.mi_ImportData_Click),false,null);
			menuCtrl.CreateMenuItem(menu_Special,null,"mi_ShowPos",
				new EventHandler(ui_Main.mi_DrawTextPositions_Click),false,null);
			// The check state mirrors the form's current position-display flag.
			menuCtrl.CheckMenuItem("mi_Special", "mi_ShowPos", ui_Main.PosVisible, false);

			CustomMenuItem menu_Help = menuCtrl.FindMenuItem("mi_Help");
			menuCtrl.ClearMenuItems(menu_Help);
			menuCtrl.CreateMenuItem(menu_Help,null,"mi_Help",
				new EventHandler(ui_Main.ShowHelp),false,null);
			menuCtrl.CreateMenuItem(menu_Help,null,"mi_Info",
				new EventHandler(ui_Main.mi_Info_Click),false,null);

			CustomMenuItem menu_View = menuCtrl.FindMenuItem("mi_View");
			menuCtrl.ClearMenuItems(menu_View);
			
		
			// Applied after every item exists, so the whole new menu tree receives its text.
			LanguageSwitcher.InitMenuText(mainMenu);
			ui_Main.SetMainMenu(mainMenu);
			ui_Main.SetMainMenuCtrl(menuCtrl);
		}

		/// <summary>
		/// Builds the label Edit template and context menu: copy, paste, delete, then horizontal
		/// and vertical append.
		/// </summary>
		private void InitLabelMenu()
		{
			mLabelMenu = new CustomMenuItem("mi_Edit","mi_Edit",null,null,false,null);
			menuItemCtrl = new MenuItemController(mLabelMenu);
			menuItemCtrl.AddMenuItem(null,"mi_Copy",new EventHandler(ui_Main.OnCopy),false,null);
			menuItemCtrl.AddMenuItem(null,"mi_Paste",new EventHandler(ui_Main.OnPaste),false,null);
			menuItemCtrl.AddMenuItem(null,"mi_Delete",new EventHandler(ui_Main.OnDelete),false,null);
			menuItemCtrl.AddMenuItem(null,"-",null,true,null);
			menuItemCtrl.AddMenuItem(
				null,"mi_AppendShapesHor",
				new EventHandler(ui_Main.mi_AppendHor_Click),false,
				GetImage(7));
			menuItemCtrl.AddMenuItem(
				null,"mi_AppendShapesVer",
				new EventHandler(ui_Main.mi_AppendVer_Click),false,
				GetImage(8));
		
			cLabelMenu = new ContextMenu();
			cmenuCtrl = new ContextMenuController(cLabelMenu);
			cmenuCtrl.AddContextMenueItem(cLabelMenu,null,"mi_Copy",
				new EventHandler(ui_Main.OnCopy),false);
			cmenuCtrl.AddContextMenueItem(cLabelMenu,null,"mi_Paste",
				new EventHandler(ui_Main.OnPaste),false);
			cmenuCtrl.AddContextMenueItem(cLabelMenu,null,"mi_Delete",
				new EventHandler(ui_Main.OnDelete),false);
			cmenuCtrl.AddContextMenueItem(cLabelMenu,null,"-",null,true);
			cmenuCtrl.AddContextMenueItem(cLabelMenu,null,"mi_AppendShapesHor",
				new EventHandler(ui_Main.mi_AppendHor_Click),false);
			cmenuCtrl.AddContextMenueItem(cLabelMenu,null,"mi_AppendShapesVer",
				new EventHandler(ui_Main.mi_AppendVer_Click),false);
		
		}

		/// <summary>
		/// Makes the label context menu and the label Edit items live, but only when labels were
		/// not already the live selection kind; this avoids clearing and re-cloning the Edit menu
		/// on every selection change.
		/// </summary>
		private void LoadLabelMenu()
		{
			Type selection = typeof(ILabel);
			if(selection!=curSelection)
			{
				ui_Main.SetLabelMenu(cLabelMenu);
				cmenuCtrl = new ContextMenuController(cLabelMenu);
				LanguageSwitcher.InitMenuText(cLabelMenu);
				SetEditMenu(mLabelMenu);
				curSelection = selection;
			}
		}

		/// <summary>
		/// The append items need at least two labels: one label disables them, two enable them. A
		/// null list leaves the items unchanged.
		/// </summary>
		private void EnableLabelMenuItems(ArrayList labels)
		{
			if(labels==null)
			{
				return;
			}
			bool enable = false;
			if(labels.Count>1)
			{
				enable = true;
			}
			menuCtrl.EnableMenuItem("mi_AppendShapesHor",enable);
			cmenuCtrl.EnableMenuItem("mi_AppendShapesHor",enable);
			menuCtrl.EnableMenuItem("mi_AppendShapesVer",enable);
			cmenuCtrl.EnableMenuItem("mi_AppendShapesVer",enable);
		}

		/// <summary>
		/// Same rule as the menu items for the toolbar append buttons, except that null disables
		/// them.
		/// </summary>
		private void EnableLabelToolBarItems(ArrayList labels)
		{
			if(labels==null)
			{
				ui_Main.EnableAppendButtons(false);
				return;
			}
			if(labels.Count>1)
			{
				ui_Main.EnableAppendButtons(true);
			}
			else
			{
				ui_Main.EnableAppendButtons(false);
			}
		}

		/// <summary>
		/// Builds the shape Edit template and context menu: copy, paste, delete, auto-size and six
		/// alignment commands.
		/// </summary>
		private void InitShapeMenu()
		{
			mShapeMenu = new CustomMenuItem("mi_Edit","mi_Edit",null,null,false,null);
			menuItemCtrl = new MenuItemController(mShapeMenu);
			menuItemCtrl.AddMenuItem(null,"mi_Copy",new EventHandler(ui_Main.OnCopy),false,null);
			menuItemCtrl.AddMenuItem(null,"mi_Paste",new EventHandler(ui_Main.OnPaste),false,null);
			menuItemCtrl.AddMenuItem(null,"mi_Delete",new EventHandler(ui_Main.OnDelete),false,null);
			menuItemCtrl.AddMenuItem(null,"-",null,true,null);
			menuItemCtrl.AddMenuItem(null,"mi_AutoSize",
				new EventHandler(ui_Main.mi_AutoSizeCustomShape_Click),false,
				GetImage(24));
			menuItemCtrl.AddMenuItem(null,"-",null,true,null);
			menuItemCtrl.AddMenuItem(
				null,"mi_AlignL",
				new EventHandler(ui_Main.AlignCustomShapeLeft_Click),false,
				GetImage(21));
			menuItemCtrl.AddMenuItem(
				null,"mi_AlignC",
				new EventHandler(ui_Main.AlignCustomShapeCenter_Click),false,
				GetImage(22));
			menuItemCtrl.AddMenuItem(
				null,"mi_AlignR",
				new EventHandler(ui_Main.AlignCustomShapeRight_Click),false,
				GetImage(23));
			menuItemCtrl.AddMenuItem(
				null,"mi_AlignT",
				new EventHandler(ui_Main.AlignCustomShapeTop_Click),false,
				GetImage(25));
			menuItemCtrl.AddMenuItem(
				null,"mi_AlignM",
				new EventHandler(ui_Main.AlignCustomShapeMiddle_Click),false,
				GetImage(26));
			menuItemCtrl.AddMenuItem(
				null,"mi_AlignB",
				new EventHandler(ui_Main.AlignCustomShapeBottom_Click),false,
				GetImage(27));
		
			cShapeMenu = new ContextMenu();
			cmenuCtrl = new ContextMenuController(cShapeMenu);
			cmenuCtrl.AddContextMenueItem(cShapeMenu,null,"mi_Copy",
				new EventHandler(ui_Main.OnCopy),false);
			cmenuCtrl.AddContextMenueItem(cShapeMenu,null,"mi_Paste",
				new EventHandler(ui_Main.OnPaste),false);
			cmenuCtrl.AddContextMenueItem(cShapeMenu,null,"mi_Delete",
				new EventHandler(ui_Main.OnDelete),false);
			cmenuCtrl.AddContextMenueItem(cShapeMenu,null,"-",null,true);
			cmenuCtrl.AddContextMenueItem(cShapeMenu,null,"mi_AutoSize",
				new EventHandler(ui_Main.mi_AutoSizeCustomShape_Click),false);
			cmenuCtrl.AddContextMenueItem(cShapeMenu,null,"-",null,true);
			cmenuCtrl.AddContextMenueItem(cShapeMenu,null,"mi_AlignL",
				new EventHandler(ui_Main.AlignCustomShapeLeft_Click),false);
			cmenuCtrl.AddContextMenueItem(cShapeMenu,null,"mi_AlignC",
				new EventHandler(ui_Main.AlignCustomShapeCenter_Click),false);
			cmenuCtrl.AddContextMenueItem(cShapeMenu,null,"mi_AlignR",
				new EventHandler(ui_Main.AlignCustomShapeRight_Click),false);
			cmenuCtrl.AddContextMenueItem(cShapeMenu,null,"mi_AlignT",
				new EventHandler(ui_Main.AlignCustomShapeTop_Click),false);
			cmenuCtrl.AddContextMenueItem(cShapeMenu,null,"mi_AlignM",
				new EventHandler(ui_Main.AlignCustomShapeMiddle_Click),false);
			cmenuCtrl.AddContextMenueItem(cShapeMenu,null,"mi_AlignB",
				new EventHandler(ui_Main.AlignCustomShapeBottom_Click),false);
	
		}

		/// <summary>
		/// Same swap-once logic as LoadLabelMenu, applied to the shape menus.
		/// </summary>
		private void LoadShapeMenu()
		{
			Type selection = typeof(IShape);
			if(selection!=curSelection)
			{
				ui_Main.SetCustomShapeMenu(cShapeMenu);
				cmenuCtrl = new ContextMenuController(cShapeMenu);
				LanguageSwitcher.InitMenuText(cShapeMenu);
				SetEditMenu(mShapeMenu);
				curSelection = selection;
			}
		}

		/// <summary>
		/// Auto-size, alignment and shape toolbar buttons are enabled when at least one selected
		/// shape is inside a text field. For example, three shapes with one inside a text field
		/// enables them all; a null list disables them. Any element that is not an IShape makes the
		/// foreach cast throw.
		/// </summary>
		private void EnableShapeMenuItems(ArrayList shapes)
		{
			bool enable = false;
			if(shapes!=null)
			{
				ArrayList textFieldShapes = new ArrayList();
				foreach(IShape shape in shapes)
				{
					if(shape.IsInTextField)
					{
						textFieldShapes.Add(shape);
					}
				}
				enable = false;
				if(textFieldShapes.Count>0)
				{
					enable = true;
				}
			}
			menuCtrl.EnableMenuItem("mi_AutoSize",enable);
			cmenuCtrl.EnableMenuItem("mi_AutoSize",enable);
			menuCtrl.EnableMenuItem("mi_AlignL",enable);
			cmenuCtrl.EnableMenuItem("mi_AlignL",enable);
			menuCtrl.EnableMenuItem("mi_AlignC",enable);
			cmenuCtrl.EnableMenuItem("mi_AlignC",enable);
			menuCtrl.EnableMenuItem("mi_AlignR",enable);
			cmenuCtrl.EnableMenuItem("mi_AlignR",enable);
			menuCtrl.EnableMenuItem("mi_AlignT",enable);
			cmenuCtrl.EnableMenuItem("mi_AlignT",enable);
			menuCtrl.EnableMenuItem("mi_AlignM",enable);
			cmenuCtrl.EnableMenuItem("mi_AlignM",enable);
			menuCtrl.EnableMenuItem("mi_AlignB",enable);
			cmenuCtrl.EnableMenuItem("mi_AlignB",enable);
			ui_Main.EnableShapeButtons(enable);
		}

		/// <summary>
		/// Builds the page Edit template and context menu: undo/redo, paste, auto-layout, page
		/// navigation and add/delete page. The context menu has no document-wide auto-layout item.
		/// </summary>
		private void InitPageMenu()
		{
			mPageMenu = new CustomMenuItem("mi_Edit","mi_Edit",null,null,false,null);
			menuItemCtrl = new MenuItemController(mPageMenu);
			menuItemCtrl.AddMenuItem(null,"mi_Undo",
				new EventHandler(ui_Main.mi_Undo_Click),false,
				GetImage(5));
			menuItemCtrl.AddMenuItem(null,"mi_Redo",
				new EventHandler(ui_Main.mi_Redo_Click),false,
				GetImage(6));
			menuItemCtrl.AddMenuItem(null,"-",null,true,null);
			menuItemCtrl.AddMenuItem(null,"mi_Paste",new EventHandler(ui_Main.OnPaste),false,null);
			menuItemCtrl.AddMenuItem(null,"-",null,true,null);
			menuItemCtrl.AddMenuItem(null,"mi_AutoLayoutPage",
				new EventHandler(ui_Main.OnAutoLayoutPage),false,
				GetImage(10));
			menuItemCtrl.AddMenuItem(null,"mi_AutoLayoutDoc",
				new EventHandler(ui_Main.OnAutoLayoutDocument),false,
				GetImage(11));
			menuItemCtrl.AddMenuItem(null,"-",null,true,null);
			menuItemCtrl.AddMenuItem(null,"mi_FirstPage",
				new EventHandler(ui_Main.OnFirstPage),
				false, GetImage(15));
			menuItemCtrl.AddMenuItem(null,"mi_PrevPage",
				new EventHandler(ui_Main.OnPrevPage),false,
				GetImage(16));
			menuItemCtrl.AddMenuItem(null,"mi_NextPage",
				new EventHandler(ui_Main.OnNextPage),
				false,GetImage(17));
			menuItemCtrl.AddMenuItem(null,"mi_LastPage",
				new EventHandler(ui_Main.OnLastPage),false,
				GetImage(18));
			menuItemCtrl.AddMenuItem(null,"-",null,true,null);
			menuItemCtrl.AddMenuItem(null,"mi_AddPage",new EventHandler(ui_Main.OnAddPage),false,
				GetImage(19));
			menuItemCtrl.AddMenuItem(null,"mi_DeletePage",
				new EventHandler(ui_Main.OnDeletePage),false,
				GetImage(20));

			cPageMenu = new ContextMenu();
			cmenuCtrl = new ContextMenuController(cPageMenu);
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"mi_Undo",
				new EventHandler(ui_Main.mi_Undo_Click),false);
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"mi_Redo",
				new EventHandler(ui_Main.mi_Redo_Click),false);
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"-",null,true);		
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"mi_Paste",
				new EventHandler(ui_Main.OnPaste),false);	
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"-",null,true);		
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"mi_AutoLayoutPage",
				new EventHandler(ui_Main.OnAutoLayoutPage),false);	
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"-",null,true);		
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"mi_FirstPage",
				new EventHandler(ui_Main.OnFirstPage),false);
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"mi_PrevPage",
				new EventHandler(ui_Main.OnPrevPage),false);	
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"mi_NextPage",
				new EventHandler(ui_Main.OnNextPage),false);	
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"mi_LastPage",
				new EventHandler(ui_Main.OnLastPage),false);	
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"-",null,true);	
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"mi_AddPage",
				new EventHandler(ui_Main.OnAddPage),false);	
			cmenuCtrl.AddContextMenueItem(cPageMenu,null,"mi_DeletePage",
				new EventHandler(ui_Main.OnDeletePage),false);	

		}

		/// <summary>
		/// Same swap-once logic as LoadLabelMenu, applied to the page menus.
		/// </summary>
		private void LoadPageMenu()
		{
			Type selection = typeof(IPage);
			if(selection!=curSelection)
			{
				ui_Main.SetPageMenu(cPageMenu);
				cmenuCtrl = new ContextMenuController(cPageMenu);
				LanguageSwitcher.InitMenuText(cPageMenu);
				SetEditMenu(mPageMenu);
				curSelection = selection;
			}
		}

		/// <summary>
		/// Auto-layout and add-page need at least one page; navigation and delete-page need at
		/// least two. Example: with one page, add is enabled and delete is disabled. A null list
		/// disables everything.
		/// </summary>
		private void EnablePageMenuItems(ArrayList pages)
		{
			// Autolayout enablen
			bool enable = false;
			if(pages!=null && pages.Count>0)
			{
				enable = true;
			}
			menuCtrl.EnableMenuItem("mi_AutoLayoutPage",enable);
			cmenuCtrl.EnableMenuItem("mi_AutoLayoutPage",enable);
			menuCtrl.EnableMenuItem("mi_AutoLayoutDoc",enable);
			cmenuCtrl.EnableMenuItem("mi_AutoLayoutDoc",enable);
			menuCtrl.EnableMenuItem("mi_AddPage",enable);
			cmenuCtrl.EnableMenuItem("mi_AddPage",enable);

			// Seitenbuttons enablen
			enable = false;
			if(pages!=null && pages.Count>1)
			{
				enable = true;
			}
			menuCtrl.EnableMenuItem("mi_FirstPage",enable);
			cmenuCtrl.EnableMenuItem("mi_FirstPage",enable);
			menuCtrl.EnableMenuItem("mi_PrevPage",enable);
			cmenuCtrl.EnableMenuItem("mi_PrevPage",enable);
			menuCtrl.EnableMenuItem("mi_NextPage",enable);
			cmenuCtrl.EnableMenuItem("mi_NextPage",enable);
			menuCtrl.EnableMenuItem("mi_LastPage",enable);
			cmenuCtrl.EnableMenuItem("mi_LastPage",enable);
			menuCtrl.EnableMenuItem("mi_DeletePage",enable);
			cmenuCtrl.EnableMenuItem("mi_DeletePage",enable);
		}

		/// <summary>
		/// Enables undo when the form's undo table has any undo entries and redo when it has any
		/// redo entries, in the menus and on the toolbar. Nothing changes while the form has no
		/// undo table.
		/// </summary>
		private void EnableUndoRedoMenuItems()
		{
			UndoTable undoTable = ui_Main.GetUndoTable();
			if(undoTable!=null)
			{
				bool enable = false;
				if(undoTable.GetUndoCount()>0)
				{
					enable = true;
				}
				menuCtrl.EnableMenuItem("mi_Undo",enable);
				cmenuCtrl.EnableMenuItem("mi_Undo",enable);
				ui_Main.EnableUndoButton(enable);
				enable = false;
				if(undoTable.GetRedoCount()>0)
				{
					enable = true;
				}
				menuCtrl.EnableMenuItem("mi_Redo",enable);
				cmenuCtrl.EnableMenuItem("mi_Redo",enable);
				ui_Main.EnableRedoButton(enable);
			}
		}

		/// <summary>
		/// Save and SaveAs exist only in the main menu, so only they skip the context-menu call.
		/// </summary>
		private void EnableDocumentMenuItems(bool enable)
		{
			menuCtrl.EnableMenuItem("mi_Save",enable);
			menuCtrl.EnableMenuItem("mi_SaveAs",enable);
			menuCtrl.EnableMenuItem("mi_PageSetup",enable);
			cmenuCtrl.EnableMenuItem("mi_PageSetup",enable);
			menuCtrl.EnableMenuItem("mi_PrintPreview",enable);
			cmenuCtrl.EnableMenuItem("mi_PrintPreview",enable);
			menuCtrl.EnableMenuItem("mi_Print",enable);
			cmenuCtrl.EnableMenuItem("mi_Print",enable);
		}

		private void EnableDocumentToolBarItems(bool enable)
		{
			ui_Main.EnableDocumentButtons(enable);
		}

		/// <summary>
		/// Replaces the live Edit submenu's items with clones of the template's items. The clones
		/// leave each template intact, so it can be reused on every swap. The text is then
		/// re-applied to the new items.
		/// </summary>
		private void SetEditMenu(CustomMenuItem menuItem)
		{
			MenuItem menu_Edit = menuCtrl.FindMenuItem("mi_Edit");
			if(menu_Edit!=null)
			{
				menu_Edit.MenuItems.Clear();
				for(int idx=0; idx<menuItem.MenuItems.Count; idx++)
				{
					CustomMenuItem item = (CustomMenuItem)menuItem.MenuItems[idx];
					menu_Edit.MenuItems.Add(item.Clone());
				}
				LanguageSwitcher.InitMenuText(menu_Edit);
			}
		}

		/// <summary>
		/// Clears and rebuilds the recent-files submenu; each stored file string becomes both an
		/// item's text and its key, all sharing one click handler. Nothing happens if the submenu
		/// cannot be found.
		/// </summary>
		private void InitRecentFiles()
		{
			MenuItem menu_Recent = menuCtrl.FindMenuItem("mi_RecentFiles");
			if(menu_Recent!=null)
			{
				menu_Recent.MenuItems.Clear();
				ArrayList files = LabelSettings.Instance().GetFiles();
				foreach(string file in files)
				{
					menuCtrl.CreateMenuItem(menu_Recent,null,file,
						new EventHandler(ui_Main.RecentFile_Click),true,null);
				}
			}
		}
		#endregion
		#region settings handling
		/// <summary>
		/// Defaults a null or empty language to "deutsch"; a null settings object is ignored.
		/// </summary>
		public void CheckLanguage(LabelSettings settings)
		{
			Logger.Instance().Log(Utils.Logger.Severity.Debug, "AppManagerLabel::CheckLanguage()");
			if(settings == null)
			{
				return;
			}
			if(""==settings.Language || settings.Language == null)
			{
				settings.Language = "deutsch";
			}
		}

		#endregion
		#region setup shape tools
		/// <summary>
		/// Methode zum Setzen der Draw, Move und Size Methoden für alle Shapes in der
		/// ShapeToolBox.
		/// </summary>
		/// <param name="shapeTools">Verwaltungsobjekt für alle Shapes.</param>
		private void InitShapeTools(ShapeToolBox shapeTools)
		{
			// Registers a drawer, a mover and a sizer for each of the ten shape types.
			Logger.Instance().Log(Utils.Logger.Severity.Debug, "AppManagerLabel::InitShapeTools()");
			shapeTools.AddDrawer(typeof(Circle),new CircleDrawer());
			shapeTools.AddDrawer(typeof(ConstText),new ConstTextDrawer());
			shapeTools.AddDrawer(typeof(CustomShape),new CustomDrawer());
			shapeTools.AddDrawer(typeof(DecoLine),new DecoLineDrawer());
			shapeTools.AddDrawer(typeof(Ellipse),new EllipseDrawer());
			shapeTools.AddDrawer(typeof(Rect),new RectDrawer());	
			shapeTools.AddDrawer(typeof(Formular),new FormularDrawer(false));
			shapeTools.AddDrawer(typeof(Symbol),new SymbolDrawer());	
			shapeTools.AddDrawer(typeof(TextField),new TextFieldDrawer());
			shapeTools.AddDrawer(typeof(GroupShape),new GroupDrawer());	

			shapeTools.AddMover(typeof(Circle),new CircleMover());
			shapeTools.AddMover(typeof(ConstText),new ConstTextMover());
			shapeTools.AddMover(typeof(CustomShape),new CustomMover());
			shapeTools.AddMover(typeof(DecoLine),new DecoLineMover());
			shapeTools.AddMover(typeof(Ellipse),new EllipseMover());
			shapeTools.AddMover(typeof(Rect),new RectMover());	
			shapeTools.AddMover(typeof(Formular),new FormularMover());
			shapeTools.AddMover(typeof(Symbol),new SymbolMover());	
			shapeTools.AddMover(typeof(TextField),new TextFieldMover());
			shapeTools.AddMover(typeof(GroupShape),new GroupMover());	

			shapeTools.AddSizer(typeof(Circle),new CircleSizer());
			shapeTools.AddSizer(typeof(ConstText),new ConstTextSizer());
			shapeTools.AddSizer(typeof(CustomShape),new CustomSizer());
			shapeTools.AddSizer(typeof(DecoLine),new DecoLineSizer());
			shapeTools.AddSizer(typeof(Ellipse),new EllipseSizer());
			shapeTools.AddSizer(typeof(Rect),new RectSizer());	
			shapeTools.AddSizer(typeof(Formular),new FormularSizer());
			shapeTools.AddSizer(typeof(Symbol),new SymbolSizer());	
			shapeTools.AddSizer(typeof(TextField),new TextFieldSizer());
			shapeTools.AddSizer(typeof(GroupShape),new GroupSizer());	
		}
		/// <summary>
		/// Returns null instead of throwing when the index lies past the form's image list. For
		/// example, with 20 images, GetImage(24) gives null, so that menu item has no icon.
		/// </summary>
		private Image GetImage(int idx)
		{
			ImageList list = ui_Main.GetUIImages();
			if(idx<list.Images.Count)
			{
				return list.Images[idx];
			}
			return null;
		}
		#endregion
	}
}
