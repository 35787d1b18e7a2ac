using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;

using Galrano.Interfaces;
using Galrano.Utils;

namespace Galrano.UI_Utils
{				
	/// <summary>
	/// This class is a singleton and has no accessor or mutators defined. I didn't want 
	/// to have a copy of the given datatables. I didn't want to return values, so thats
	/// why the DataTable is not beeing exposed. This class provides adding and removing
	/// of columns; these are the languages.
	/// </summary>
	public sealed class UITextRes
	{
		#region Constructor / SingleInstance

		private UITextRes()
		{ 
			Logger.Instance().Log( Logger.Severity.Debug, 
				string.Format( "UITextRes::Language()" ) ); 
			this.uiTextDataTable = this.LoadLanguages();
		}
		
		/// <summary>
		/// Singleton
		/// </summary>
		/// <returns>Single instance of this class</returns>
		public static UITextRes Instance()
		{ 
			// Created lazily without locking, and the first call reads the language file from
			// disk.
			if ( theInstance == null )
			{ 
				theInstance = new UITextRes();
			} 
			return theInstance;
		} 
		#endregion

		#region Attributes
		private static UITextRes theInstance = null;

		private DataTable uiTextDataTable = new DataTable();
		private DataSet  myDataSet = new DataSet();

		/// <summary>
		/// Static and empty until InitLanguage runs. Before that, GetValue and GetKey return
		/// Defines.unknown.
		/// </summary>
		private static string curLanguage = "";

		private static LanguageChangedEvent onLanguageChanged = 
			LanguageChangedEvent.Instance();
		#endregion

		#region InitLanguage
		public void InitLanguage( string language )
		{ 
			curLanguage = language;
		} 
		#endregion

		#region GetValue
		public string GetValue ( string key )
		{ 
			//you need the language, the uitextdatatable and of course a key
			if ( null == this.uiTextDataTable || "" 
				== key || "" == curLanguage )
			{ 
				return Defines.unknown;
			} 

			//if there is a primary key defined in this table then
			//get the value.
			if ( this.uiTextDataTable.PrimaryKey.Length > 0 )
			{ 
				DataRow row = null;
				try
				{ 
					row = this.uiTextDataTable.Rows.Find(key);
					if (null != row) 
					{ 
						// A missing language column throws, and the exception is logged and turned
						// into Defines.unknown. DBNull converts to "", which is reported as
						// Defines.empty.
						string ret = Convert.ToString(row[curLanguage]);
						if ( "" == ret ) { return Defines.empty; }
						return ret;
					} 
				} 
				catch (System.Exception ex)
				{ 
					Logger.Instance().Log( Logger.Severity.Error, 
						string.Format("UITextRes::GetValue( {0} )", key) );
					Logger.Instance().Log( Logger.Severity.Error,
						Convert.ToString(ex.Message) );
				} 
			} 
			//of course print out that the value has not been
			//found.
			Logger.Instance().Log( Logger.Severity.Warning, 
				string.Format("Value not found in languages.xml: {0}", key) );
			return Defines.unknown;
		} 
		#endregion
		
		#region GetKey
		public string GetKey ( string val )
		{ 
			if ( null == this.uiTextDataTable 
				|| "" == val || "" == curLanguage )
			{ 
				return Defines.unknown;
			} 
			
			foreach ( DataRow row in this.uiTextDataTable.Rows )
			{ 
				//does the table contain the current selected language?
				if ( this.uiTextDataTable.Columns.Contains(curLanguage) )
				{ 
					string tableVal = Convert.ToString(row[curLanguage]);
					if ( tableVal == val ) 
					{ 
						return Convert.ToString(row[0]);	// 0.ROW IS ALWAYS THE KEY ID !
					} 
				} 
			} 
			return Defines.unknown;
		} 
		#endregion

		#region GetUITextRessources

		/// <summary>
		/// Don't assign a new table to the variable that will be passed on.
		/// somethimes you will destroy the object, because the current table is
		/// obviously lost.
		/// </summary>
		/// <returns></returns>
		public DataTable GetUITextRessources() 
		{ 
			Logger.Instance().Log( Logger.Severity.Debug, 
				string.Format("UITextRes::GetUITextRessources()") ); 
			return this.uiTextDataTable;
		} 
		#endregion
		
		#region SetUITextRessources
		public void SetUITextRessources( DataTable table )
		{ 
			Logger.Instance().Log( Logger.Severity.Debug, 
				string.Format("UITextRes::SetUITextRessources()") ); 
			// The new table's primary key is not set here, so GetValue needs the caller to have
			// set it.
			this.uiTextDataTable = table;
		} 
		#endregion

		#region GetLanguages
		public ArrayList GetLanguages()
		{ 
			ArrayList result = new ArrayList();
			if (null != this.uiTextDataTable)
			{ 
				foreach ( DataColumn column in this.uiTextDataTable.Columns )
				{ 
					if ( Defines.primCol != column.ColumnName )
					{
						result.Add(column.ColumnName);
					} 
				} 
			} 
			//result should be initialized even when the above if 
			//was false.
			return result;
		} 
		#endregion

		#region SaveLanguages
		/// <summary>
		/// Saves the DataSet to an XML-File. Checkout LoadLanguages for
		/// the language file name.
		/// </summary>
		public void SaveLanguages()
		{ 
			Logger.Instance().Log( Logger.Severity.Debug, 
				string.Format("UITextRes::SaveLanguages()") ); 
			//we know that the right table is in the set.
			this.myDataSet.Tables.Clear();
			this.myDataSet.Tables.Add( this.uiTextDataTable );
			string path = string.Format( @"{0}\{1}", Application.StartupPath,
				Defines.langFile );
			// The schema is written so that ReadSchema in LoadLanguages restores the column types.
			this.myDataSet.WriteXml(path, XmlWriteMode.WriteSchema);

			//inform everybody about the new language; do this here because it will
			//be called only once when this method gets called. If you decide
			//to change the table yourself then do not use this method !
			UITextRes.onLanguageChanged.FireEvent();
		} 
		#endregion
		
		#region LoadLanguages

		/// <summary>
		/// Loads from an xml file to a DataSet.
		/// </summary>
		/// <returns>Instance of a datatable or null.</returns>
		private DataTable LoadLanguages()
		{ 
			Logger.Instance().Log( Logger.Severity.Debug, 
				string.Format("UITextRes::LoadLanguages({0})",Defines.langFile) ); 
			//the lang file needs to be in the program directory
			string path = string.Format( @"{0}\{1}", Application.StartupPath,
				Defines.langFile );

			if ( System.IO.File.Exists( path ) )
			{ 
				myDataSet.ReadXml( path, XmlReadMode.ReadSchema );
				// Only the first table is used. The column named by primCol must exist to serve as
				// the key.
				this.uiTextDataTable = myDataSet.Tables[0];
				DataColumn[] col = new DataColumn[1];
				col[0] = this.uiTextDataTable.Columns[ Defines.primCol ];
				this.uiTextDataTable.PrimaryKey = col;
			} 
			else
			{ 
				Logger.Instance().Log( Logger.Severity.Error, 
				string.Format("'{0}' not found in '{1}'", 
				Defines.langFile, 
				System.IO.Directory.GetCurrentDirectory()) );
			} 
			// When the file is missing, the current field is returned unchanged; after ClearAll
			// that value is null.
			return this.uiTextDataTable;
		} 
		#endregion

		#region ReloadLanguages
		/// <summary>
		/// Deletes the table and reloads it from the reload language file.
		/// Please be advised, this method doesn't inform the UITextRessource
		/// observers that the language data has changed. So if you need an
		/// update then please call this method.
		/// </summary>
		/// <returns></returns>
		public DataTable ReloadLanguages()
		{ 
			Logger.Instance().Log( Logger.Severity.Debug, 
				string.Format("UITextRes::ReloadLanguages()") ); 
			// If the file has disappeared, the table stays null, and every lookup returns
			// Defines.unknown from then on.
			this.ClearAll();
			return this.LoadLanguages();
		} 
		#endregion

		#region AddColumn
		public void AddColumn( string name )
		{ 
			//empty or null string will cause an exception during
			//the adding operation.
			if ( null == name || "" == name ) { return; }

			Logger.Instance().Log( Logger.Severity.Debug, 
				string.Format("UITextRes::AddColumn( {0} )", name) ); 
			
			if (null != this.uiTextDataTable)
			{ 
				// Adding an existing column name throws DuplicateNameException.
				this.uiTextDataTable.Columns.Add(name);
			} 
		} 
		#endregion
		
		#region RemoveColumn
		/// <summary>
		/// This method removes a column from a data table
		/// </summary>
		/// <param name="name">Of the column.</param>
		public void RemoveColumn( string name )
		{ 
			//empty or null string will cause an exception during
			//the removal operation.
			if ( null == name || "" == name ) { return; }

			Logger.Instance().Log( Logger.Severity.Debug, 
				string.Format("UITextRes::RemoveColumn( {0} )", name) ); 
			
			if ( (null != this.uiTextDataTable) 
				&& (this.uiTextDataTable.Columns.Contains(name)) )
			{ 
				this.uiTextDataTable.Columns.Remove(name); 
			} 
		} 
		#endregion
		
		#region ClearAll
		/// <summary>
		/// Removes all data loaded or programatically set
		/// </summary>
		private void ClearAll()
		{ 
			Logger.Instance().Log( Logger.Severity.Debug, 
				string.Format("UITextRes::ClearAll()") ); 
			this.myDataSet.Tables.Clear();
			this.uiTextDataTable = null;
		} 
		#endregion
	}
}
