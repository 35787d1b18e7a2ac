// Stand-in for the outside logging library BitFactory.Logging, which no package registry serves.
// Only the members that Galrano.Utils.Logger calls: each entry is appended as one line to the file.
using System;
using System.IO;

namespace BitFactory.Logging
{
	/// <summary>
	/// Severity of an entry; Galrano.Utils.Logger.Severity casts to these values.
	/// </summary>
	public enum LogSeverity { Debug = 1, Info = 2, Status = 3, Warning = 4, Error = 5 };

	/// <summary>
	/// Writes log entries to a text file.
	/// </summary>
	public class FileLogger
	{
		private readonly string path;

		public FileLogger(string path)
		{
			this.path = path;
		}

		public void Log(LogSeverity severity, string text)
		{
			lock (this)
			{
				File.AppendAllText(path, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}: {2}{3}", DateTime.Now, severity, text, Environment.NewLine));
			}
		}
	}
}
