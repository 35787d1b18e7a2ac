using System;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Soap;

namespace Galrano.Utils
{
	/// <summary>
	/// Summary description for myXmlWriter.
	/// </summary>
	public class MyXmlWriter
	{
		public string FileName { 
			get{ return fileName; } 
			set{ fileName = value;} }
		private string fileName;

		public MyXmlWriter(string file)
		{
			Logger.Instance().Log(Logger.Severity.Info, string.Format("MyXmlWriter::MyXmlWriter({0})", file));
			fileName = file;
		}

		private void DeleteFile(string file)
		{
			if(null == file || "" == file)
			{
				//kein file vorhanden				
				return;
			}

			Logger.Instance().Log(Logger.Severity.Info, string.Format("MyXmlWriter::DeleteFile({0})", file));
				
			try
			{	
				File.Delete(file);
			}
			catch(Exception e)
			{
				Logger.Instance().Log(Logger.Severity.Error, e.Message.ToString());
			}
		}

		// write serialized file
		public bool WriteDataRoot(object theObject)
		{
			if(null == theObject || null == fileName || "" == fileName) return false;

			//stream
			MemoryStream memoryStream = null;
			// write formatter
			SoapFormatter sf = new SoapFormatter(); 
			
			try
			{
				// write object to memory first, so that a failure leaves an existing file as it was
				memoryStream = new MemoryStream();
				sf.Serialize(memoryStream, theObject); 
				File.WriteAllBytes(fileName, memoryStream.ToArray());
				return true;
			}
			catch(Exception e)
			{
				Logger.Instance().Log(Logger.Severity.Error, String.Format("WriteDataRoot({0}): \"{1}\"", fileName, e.ToString()));
				return false;
			}
			finally
			{
				// close stream
				if(null != memoryStream) memoryStream.Close();	
			}
		}
	}
}
