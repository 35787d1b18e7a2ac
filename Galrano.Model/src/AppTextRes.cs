/*
 * Keeps every UI text in a DataTable whose rows are keyed by a generated GUID string and whose
 * columns are languages. The current language is held in a static field shared by all instances,
 * and it picks the column that Update writes and GetValue reads. Init adds the read-only string
 * key column once, and InitLanguages or InsertColumn add language columns. Update either inserts a
 * new row with a fresh key or rewrites the current-language cell of an existing row. Instance
 * hands out one shared table, while the serialization constructor builds separate tables when a
 * model is loaded.
 */
using System;
using System.Data;
using System.Collections;
using Galrano.Interfaces;
using Galrano.Utils;


namespace Galrano.Model
{
	/// <summary>
	/// This class implements a table which contains all strings in all languages. 
	/// Data in this table are saved in the model
	/// </summary>
	[ Serializable ]
	public sealed class AppTextRes : DataTable, IAppTextRes
	{
		static AppTextRes theInstance = null;

		/// <summary>
		/// Marker that GetValue returns for a missing or blank text; Update refuses it as input, so
		/// it is never stored as a text.
		/// </summary>
		static string empty	    = "-empty-";
		/// <summary>
		/// Empty until InitLanguage is called; while it is empty, GetValue returns the marker for
		/// every key.
		/// </summary>
		static string curLanguage = "";		
		
		string primKey = "key";
		
		#region <<< Construction / Destruction >>>

		//
		// Only Instance() can create a AppTextRes
		//
		AppTextRes()
		{
			Init();
		}
		
		AppTextRes( string name ) : base( name )
		{
			Init();
		}

		AppTextRes( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
			: base( info, context )
		{
			// A deserialized table that already carries a primary key gets no second key column,
			// because Init checks first.
			Init();
		}

		//
		// Instance(): returns singleton of AppTextRes
		//
		public static AppTextRes Instance()
		{
			if( null == theInstance )
			{
				theInstance = new AppTextRes();
			}
			return theInstance;		
		}
		#endregion <<< Construction / Destruction >>>

		#region <<< Access >>>
		// make sure that primary key exists
		public void Init()
		{
			if( 0 == PrimaryKey.Length )
			{
				SetPrimaryKey();
			}
		}

		public void InitLanguage( string language )
		{
			curLanguage = language;
		}

		public void InitLanguages( ArrayList languages )
		{
			foreach( string language in languages )
			{
				if( !this.Columns.Contains( language ) )
				{
					this.Columns.Add( language );
				}
			}
		}

		// create Primary Key inside Datatable
		private void SetPrimaryKey()
		{
			DataColumn	column	= new DataColumn();
						column.DataType = System.Type.GetType( "System.String" );
						column.ColumnName = primKey;
						column.ReadOnly = true;

			Columns.Add( column );

			DataColumn[] PrimaryCols = new DataColumn[1];
						 PrimaryCols[0] = column;
						 PrimaryKey = PrimaryCols;
		}

		// create or update text with key
		// returns the key of the inserted/updated text
		public string Update( string key, string text )
		{
			// Returns null without touching the table when the text is the empty marker or no key
			// column exists yet.
			if( empty == text || 0 == ( PrimaryKey ).Length ) 
			{ 
				return null; 
			}

			// An unknown key is not reused for the new row; InsertRow generates a fresh GUID, so
			// callers must take the returned key.
			if( !Rows.Contains( key ) )
			{
				return InsertRow( text );
			}
			else
			{
				return UpdateRow( Rows.Find( key ), text );			
			}
		}

		// delete text with correlating key
		public void Remove( string key )
		{
			DataRow theRow = Rows.Find( key );
			if( null != theRow) 
			{
				Rows.Remove( theRow );
			}
		}

		private string InsertRow( string text )
		{
			DataRow theRow = NewRow();
			string key = GenerateKey();
			// The key is set before Rows.Add so the row enters the table with its unique primary
			// key already filled in.
			theRow[ primKey ] = key;
			Rows.Add( theRow );
			
			return UpdateRow( theRow, text );
		}

		public void InsertColumn( string text )
		{
			if( null != text && "" != text )
			{
				if( !Columns.Contains( text ) )
				{
					this.Columns.Add( text );
				}
			}
		}

		public void RemoveColumn( string key )
		{
			if( Columns.Contains( key ) )
			{
				Columns.Remove( key );
			}
		}

		public string CopyRow( string key )
		{
			DataRow theRow = Rows.Find( key );
			if( null == theRow ) { return null; }

			DataRow copyRow = NewRow();
			foreach( DataColumn column in Columns )
			{
				copyRow[ column ] = theRow[ column ];
			}

			string newKey = GenerateKey();
			// The copied key is overwritten before Rows.Add; otherwise the copy would collide with
			// its source on the primary key.
			copyRow[ primKey ] = newKey;

			Rows.Add( copyRow );
			return newKey;
		}

		private string UpdateRow( DataRow theRow, string text )
		{
			// If the current language has no column, nothing is written, but the row key is still
			// returned.
			if( Columns.Contains( curLanguage ) )
			{
				theRow[ curLanguage ] = text;
				UpdateEmptyColumns( theRow, text );
			}
			return Convert.ToString( theRow[ primKey ] );
		}

		/// <summary>
		/// Fills every still-null cell with the same text so that untranslated languages show
		/// something. For example, with columns key, en and de and the current language en,
		/// inserting "Hello" sets both en and de to "Hello". A language column added later stays
		/// null in old rows until they are updated again.
		/// </summary>
		private void UpdateEmptyColumns( DataRow theRow, string text )
		{
			foreach( DataColumn Column in Columns )
			{
				if( Convert.DBNull == theRow[ Column ] )
				{
					theRow[ Column ] = text;
				}
			}
		}
		
		private string GenerateKey()
		{
			return Convert.ToString( System.Guid.NewGuid() );
		}

		// get the text with curLanguage for key
		// return the text or an "empty-" if not found
		public string GetValue( string key )
		{
			// A null, empty or "-1" key, or an unset language, skips the lookup and yields the
			// marker without logging.
			if( null != key && "" != key && "-1" != key && "" != curLanguage )
			{
				if( 0 != ( PrimaryKey ).Length )
				{
					DataRow row = null;
					try
					{
						row = Rows.Find( key );
						if( null!= row )
						{
							object cell = row[ curLanguage ];

							// A null cell means the row exists but has no text in this language;
							// the marker is returned without a warning.
							if ( Convert.DBNull == cell )
							{
							// not language entry
								return empty;					
							}
							else
							{
								return Convert.ToString( cell );
							}
						}
					}
					catch( Exception ex )
					{
						// A lookup that throws is logged and then falls through to the not-found
						// warning and the marker.
						Logger.Instance().Log(Logger.Severity.Error, string.Format("AppTextRes::GetValue( {0} )",key));
						Logger.Instance().Log(Logger.Severity.Error, Convert.ToString( ex.Message ) );
					}
				}		
				if( "-1" != key )
				{
					Logger.Instance().Log(Logger.Severity.Warning, "Value not found in appTextResTable:" + key);
				}
			}
			return empty;
		}

		// return the empty string; used by updater
		public string GetEmptyString()
		{
			return empty;
		}
		#endregion <<< Access >>>
	}
}
