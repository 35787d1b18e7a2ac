using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;

using Galrano.Utils;
using Galrano.Interfaces;

namespace Galrano.Label_Utils
{
	//Diese Klasse ist eine Singleton-Klasse
	//denn es gibt nur eine Einstellung
	[Serializable]
	public sealed class LabelSettings : ISerializable
	{
		//jedes KathalogFile hat einen Name und einen Boolean-Wert, ob es in CBox sichtbar ist
		private Hashtable catalogFiles = new Hashtable();
		// Diese Datei-Namen (max.10) wurden zuletzt geöffnet
		private ArrayList lastOpenedFiles = new ArrayList();
		//Divergenz vom Drucker
		private PrinterDivergence printerDiv = new PrinterDivergence();

		//singleton instance
		private static LabelSettings theInstance = null;

		//number of last opened files
		private const int maxFiles = 10;

		//die Datei wird in Appdata-Pfad gespeichert und gelesen
		private static string configFile = "";

		// hier gespeichert ist die Gültigkeitsdauer des Splash-Screens
		private int splashDuration = 4000;
		//hier wird die sprache gesetzt, die in aktuellen Sitzungsinstanz benutzt werden soll
		private string language;
		//hier wird der AppData-Pfad geholt
		private string appDataPath = Application.StartupPath;
		//hier wird der Pfad gespeicher, der zu letz. geöffnete .label-File führt
		private string lastOpenedDir;

		//hier kommt der Ort, wo man Händler in der Umgebung lokalisieren kann.
		private string salesRegions = "www.dealer-search.example/partner/guigeosearch.asp?cntryid=&regid=DEF&refcityid=&lang=de&show=prod&akttab=&reduce=prodid8960532&comptcid=v";

		/// <summary>
		/// Both events are shared instances, so handlers registered here are the same ones fired
		/// elsewhere.
		/// </summary>
		private static SettingsChangedEvent onSettingsChanged = SettingsChangedEvent.Instance();
		private static LanguageChangedEvent onLanguageChanged = LanguageChangedEvent.Instance();

		private int tabWidth = 250;
		private int propWidth = 280;

		//private c'tor to create instance via singleton
		private LabelSettings()
		{
			// The path is built from appDataPath as it stands at construction; changing
			// AppDataPath afterwards does not move the file used by Save and Load.
			configFile = String.Format(@"{0}\{1}", appDataPath, "settings_Label.xml");
		}

		public PrinterDivergence PrinterDiv
		{
			get
			{ 
				return printerDiv;
			}
			set
			{
				printerDiv = value;
			}
		}

		/// <summary>
		/// returns the duration, which the splash-screen should stay open 
		/// </summary>
		public int SplashDuration
		{
			get
			{
				return splashDuration;
			}
			set
			{
				splashDuration = value;
			}
		}

		/// <summary>
		/// returns the language, that should be used. If "" of null then "deutsch" is set
		/// </summary>
		public string Language
		{
			get
			{
				return language;
			}
			set
			{
				Logger.Instance().Log(Logger.Severity.Info, 
										String.Format(@"LabelSettings::SetLanguage()"));
				// The event fires only on a real change; null or "" is stored as "deutsch" but
				// still fires, since the check runs before the fallback.
				if(language != value)
				{
					language = value;
					if("" == value || value == null)
					{
						language = "deutsch";
					}
						
					onLanguageChanged.FireEvent();
				}
			}
		}

		/// <summary>
		/// remember, from where the file was readed
		/// </summary>
		public string LastOpenedDir
		{
			get
			{
				return lastOpenedDir;
			}
			set
			{
				lastOpenedDir = value;
			}
		}

		/// <summary>
		/// get or set the path of AppData folder
		/// </summary>
		public string AppDataPath
		{
			get
			{
				return appDataPath;
			}
			set
			{
				appDataPath = value;
			}
		}

		/// <summary>
		/// get the web address to locate sales partners in a city or country
		/// </summary>
		public string SalesRegions
		{
			get
			{
				return salesRegions;
			}
		}

		/// <summary>
		/// get the width of the tabs on main window
		/// </summary>
		public int TabWidth
		{
			get
			{
				return tabWidth;
			}
			set
			{
				tabWidth = value;
			}
		}

		/// <summary>
		/// get the width of the property area on the main window
		/// </summary>
		public int PropWidth
		{
			get
			{
				return propWidth;
			}
			set
			{
				propWidth = value;
			}
		}

		/// <summary>
		/// Instance of the Label Settings
		/// </summary>
		/// <returns></returns>
		public static LabelSettings Instance()
		{
			// Lazily created without locking, so first access should happen on one thread.
			if (theInstance == null)
			{
				theInstance = new LabelSettings();
			}
			return theInstance;               
		}


		/// <summary>
		/// registers a handler for the SettingsChangedEvent,
		/// which is defined in Utils.dll
		/// </summary>
		public void RegisterEventHandler(SettingsChange handler)
		{
			onSettingsChanged.RegisterEventHandler(handler);
		}

		/// <summary>
		/// registers a handler for the LanguageChangedEvent,
		/// which is defined in Utils.dll
		/// </summary>
		public void RegisterEventHandler(LanguageChange handler)
		{
			onLanguageChanged.RegisterEventHandler(handler);
		}

		/// <summary>
		/// Serialize this classes.
		/// </summary>
		public void Save()
		{
			MyXmlWriter writer = new MyXmlWriter(configFile);
			writer.WriteDataRoot(this);
		}

		/// <summary>
		/// Deserialize this classes.
		/// </summary>
		public void Load()
		{
			MyXmlReader reader =	new MyXmlReader(configFile);
			object o = reader.ReadDataRoot();
			// A null result only logs a warning and keeps the current in-memory defaults.
			if(o == null)
			{
				Logger.Instance().Log(Logger.Severity.Warning, 
					String.Format(@"'{0}' not found in '{1}'", configFile,
					Directory.GetCurrentDirectory()));
			}
			//load settings in default Settings
			else
			{
				// Copies into the existing singleton so references callers already hold keep
				// working.
				SetValues((LabelSettings)o);
			}
		}
		

		/// <summary>
		/// add a file to catalog.files, where you specify if it should be visible
		/// </summary>
		public void AddCatalogFile(string file, bool visible, bool fireEvent)
		{
			// Re-adding a file replaces its entry, which is how visibility is changed.
			CatalogFileSett entry = new CatalogFileSett(file, visible);
			
			if(catalogFiles.ContainsKey(file))
			{
				catalogFiles.Remove(file);
			}
			catalogFiles.Add(file, entry);
			
			// With fireEvent false nothing is saved, so callers batching several adds must save
			// themselves.
			if(fireEvent)
			{
				Save();
				onSettingsChanged.FireEvent();
			}
		}

		/// <summary>
		/// add to the LastOpenedFiles
		/// </summary>
		public void AddLastOpenedFile(string file)
		{
			// Trims the oldest entry at the end before inserting a file not yet listed, keeping at
			// most maxFiles.
			if(maxFiles == lastOpenedFiles.Count && !lastOpenedFiles.Contains(file))
			{
				lastOpenedFiles.RemoveAt(maxFiles-1);
				onSettingsChanged.FireEvent();
			}

			if(lastOpenedFiles.Contains(file))
			{
				lastOpenedFiles.Remove(file);
			}
			// Newest file is always at index 0.
			lastOpenedFiles.Insert(0, file);
			Save();
			onSettingsChanged.FireEvent();
		}

		/// <summary>
		/// remove a file from the list of files, that can be obtained later from LabelSettings object 
		/// </summary>
		/// <param name="file"></param>
		public void RemoveCatalogFile(string file)
		{
			if(catalogFiles.Contains(file))
			{
				catalogFiles.Remove(file);
				Save();
				onSettingsChanged.FireEvent();
			}
		}

		/// <summary>
		/// returns all catalog.files
		/// </summary>
		/// <returns></returns>
		public ArrayList GetAllFiles()
		{
			ArrayList allFiles = new ArrayList();
			// Visible files come first, then hidden ones; order within each follows the hash
			// table, not insertion.
			allFiles.AddRange(GetVisibleFiles());
			allFiles.AddRange(GetHiddenFiles());
			return allFiles;
		}

		/// <summary>
		/// returns the list of files, that can be obtained later from LabelSettings object 
		/// </summary>
		/// <returns></returns>
		public ArrayList GetFiles()
		{
			// Returns the live list, so changes by callers alter the stored settings.
			return lastOpenedFiles;
		}

		/// <summary>
		/// returns the list of visible catalog.files, that can be obtained later from LabelSettings object 
		/// </summary>
		/// <returns></returns>
		public ArrayList GetVisibleFiles()
		{
			ArrayList visibleFiles = new ArrayList();
			foreach(CatalogFileSett entry in catalogFiles.Values)
			{
				if(entry.IsVisible())
				{
					visibleFiles.Add(entry.GetFileName());
				}
			}

			return visibleFiles;
		}

		/// <summary>
		/// returns the list of hidden catalog.files, that can be obtained later from LabelSettings object 
		/// </summary>
		/// <returns></returns>
		public ArrayList GetHiddenFiles()
		{
			ArrayList hiddenFiles = new ArrayList();
			foreach(CatalogFileSett entry in catalogFiles.Values)
			{
				if(!(entry.IsVisible()))
				{
					hiddenFiles.Add(entry.GetFileName());
				}
			}

			return hiddenFiles;
		}

		/// <summary>
		/// Compares case-insensitively, unlike the hash table keys used by AddCatalogFile and
		/// RemoveCatalogFile, which are case-sensitive.
		/// </summary>
		public bool ContainsFile(string file)
		{
			foreach(CatalogFileSett oneEntry in catalogFiles.Values)
			{
				string oneOldFile = oneEntry.GetFileName().ToLower();
				string myFile = file.ToLower();
				if(oneOldFile == myFile)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Set Values from toClone-settings to the internal LabelSettings object
		/// </summary>
		/// <param name="toClone"></param>
		private void SetValues(LabelSettings toClone)
		{
			// appDataPath is not copied, so the path from the running session is kept.
			theInstance.language = toClone.language;
			theInstance.catalogFiles = toClone.catalogFiles;
			theInstance.splashDuration = toClone.splashDuration;
			theInstance.lastOpenedDir = toClone.LastOpenedDir;
			theInstance.lastOpenedFiles = toClone.lastOpenedFiles;
			theInstance.salesRegions = toClone.salesRegions;
			theInstance.propWidth = toClone.propWidth;
			theInstance.tabWidth = toClone.tabWidth;
			theInstance.printerDiv = toClone.printerDiv;
		}

    	/// <summary>
		/// Implementation of the ISerializable interface.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// These key names must match the ones read back in the deserializing constructor.
			info.AddValue("catalogFiles", catalogFiles);
			info.AddValue("lastOpenedFiles", lastOpenedFiles);
			info.AddValue("printerDiv", printerDiv);
			info.AddValue("splashDuration", splashDuration);
			info.AddValue("language", language);
			info.AddValue("lastOpenedDir", lastOpenedDir);
			info.AddValue("salesRegions", salesRegions);
			info.AddValue("tabWidth", tabWidth);
			info.AddValue("propWidth", propWidth);
		}
		
		/// <summary>
		/// Implementation of the Constructor-Method required by the ISerializable interface.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public LabelSettings(SerializationInfo info, StreamingContext context)
		{
			
			try
			{
				// The "as" cast yields null instead of an exception if the stored value has
				// another type, so the fallback does not run then.
				catalogFiles = info.GetValue("catalogFiles", typeof(Hashtable)) as Hashtable;
			}
			catch
			{
				catalogFiles = new Hashtable();
				Logger.Instance().Log(Logger.Severity.Warning, 
									string.Format("LabelSettings: catalogFiles not found, initialising with new Hashtable"));
			}

			try
			{
				lastOpenedFiles = info.GetValue("lastOpenedFiles", typeof(ArrayList)) as ArrayList;
			}
			catch
			{
				lastOpenedFiles = new ArrayList();
				Logger.Instance().Log(Logger.Severity.Warning, 
									string.Format("LabelSettings: lastOpenedFiles not found, initialising with new ArrayList"));
			}

			try
			{
				printerDiv = info.GetValue("printerDiv", typeof(PrinterDivergence)) as PrinterDivergence;
			}
			catch
			{
				printerDiv = new PrinterDivergence();
				Logger.Instance().Log(Logger.Severity.Warning, 
									string.Format("LabelSettings: printerDiv not found, initialising with new PrinterDivergence"));
			}

			try
			{
				splashDuration = info.GetInt32("splashDuration");
			}
			catch
			{
				splashDuration = 4000;
				Logger.Instance().Log(Logger.Severity.Warning, 
									string.Format("LabelSettings: splashDuration not found, initialising with 4000"));
			}

			try
			{
				language = info.GetString("language");
			}
			catch
			{
				language = "deutsch";
				Logger.Instance().Log(Logger.Severity.Warning, 
									string.Format("LabelSettings: language not found, initialising with deutsch"));
			}

			try
			{
				lastOpenedDir = info.GetString("lastOpenedDir");
			}
			catch
			{
				lastOpenedDir = "";
				Logger.Instance().Log(Logger.Severity.Warning, 
									string.Format("LabelSettings: lastOpenedDir not found, initialising with empty string"));
			}

			try
			{
				salesRegions = info.GetString("salesRegions");
			}
			catch
			{
				salesRegions = "www.dealer-search.example/partner/guigeosearch.asp?cntryid=&regid=DEF&refcityid=&lang=de&show=prod&akttab=&reduce=prodid8960532&comptcid=v";
				Logger.Instance().Log(Logger.Severity.Warning, 
									string.Format("LabelSettings: salesRegions not found, initialising with www.dealer-search.example/partner/guigeosearch.asp?cntryid=&regid=DEF&refcityid=&lang=de&show=prod&akttab=&reduce=prodid8960532&comptcid=v"));
			}

			try
			{
				tabWidth = info.GetInt32("tabWidth");
			}
			catch
			{
				tabWidth = 250;
				Logger.Instance().Log(Logger.Severity.Warning, 
									string.Format("LabelSettings: tabWidth not found, initialising with 250"));
			}

			try
			{
				propWidth = info.GetInt32("propWidth");
			}
			catch
			{
				// This fallback is 180 while the field initializer is 280, so a file missing
				// propWidth gives a narrower panel than a fresh start.
				propWidth = 180;
				Logger.Instance().Log(Logger.Severity.Warning, 
									string.Format("LabelSettings: propWidth not found, initialising with 180"));
			}
		}
	
	}
}
