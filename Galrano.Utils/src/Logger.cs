using System;
using System.IO;
using System.Windows.Forms;

using BitFactory.Logging;

namespace Galrano.Utils
{
	/// <summary>
	/// Summary description for logger.
	/// </summary>
	public sealed class Logger
	{
		// severity levels; this values correspond directly to teh values from BitFactory.Logging
		public enum Severity { Debug = 1, Info = 2, Status = 3, Warning = 4, Error = 5 };

		// interne datenstruktur
		private static Logger theInstance = null;
		// objekt für logging
		private static FileLogger logger = null;

		public static Logger Instance()
		{
			if (theInstance == null)
			{
				theInstance = new Logger();
			}
			return theInstance;
		}

		/// <summary>
		/// ektorkonstruktor, can't be instantiated from outside
		/// </summary>
		private Logger()
		{
			// native implementation of BitFactory logging
			string filePath = GetLoggingPath();
			if(true == CheckOrCreatePath(filePath))
			{
				filePath = string.Format("{0}\\{1}", filePath, "report.log");
				logger = new FileLogger(filePath);
			}
		}
		
		/// <summary>
		/// Logs to the logfile if ready
		/// </summary>
		/// <param name="sev">severity</param>
		/// <param name="text">text</param>
		public void Log(Severity sev, string text)
		{
			//NOTE:the enums have the same values, so its safe to cast directly
			LogSeverity severity = (LogSeverity)sev;
			
			if(null != logger)
			{// logger object exists
				logger.Log(severity, text);
			}		
		}

		/// <summary>
		/// Get the location to place the logfile.
		/// </summary>
		/// <returns>The location</returns>
		private string GetLoggingPath()
		{
			return Application.StartupPath;
		}

		/// <summary>
		/// Check if a path exists and creates it if not
		/// </summary>
		/// <param name="path">A valid path specification</param>
		/// <returns>True if ready to use this path. False otherwise</returns>
		private bool CheckOrCreatePath(string path)
		{
			if (false == Directory.Exists(path))
			{
				try
				{
					Directory.CreateDirectory(path);
					return true;
				}
				catch(Exception e)
				{
					// this logger, still under construction, has no file to write to yet
					Log(Logger.Severity.Error, "Logger::CheckOrCreatePath(): Cannot create directory '" + path + "' (" + Convert.ToString(e.Message) + ")");
					return false;
				}
			}
			else
			{
				return true;
			}
		}
	}
}
