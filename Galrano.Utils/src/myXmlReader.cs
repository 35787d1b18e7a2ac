using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;

namespace Galrano.Utils
{
	/// <summary>
	/// Summary description for myXmlReader.
	/// </summary>
	public class MyXmlReader
	{
		public string FileName 
		{ 
			get{ return fileName; } 
			set{ fileName = value; } 
		}
		private string fileName;

		public MyXmlReader(string file)
		{
			fileName = file;
		}

		// read serialized file
		public object ReadDataRoot()
		{
			// read formatter
			SoapFormatter sf = new SoapFormatter(); 
			// only the types that the program's files hold
			sf.Binder = new DataTypeBinder();

			// check if file exists
			if(false == File.Exists(fileName)) return null;

			Stream fileStream = File.OpenRead(fileName);
			if (null==fileStream) return null;
			
			if(0==fileStream.Length)
			{
				fileStream.Close();
				return null;
			}

			// read object
			try
			{
				return sf.Deserialize(fileStream); 
			}
			catch(Exception e)
			{
				Logger.Instance().Log(Logger.Severity.Error, String.Format("ReadDataRoot({0}): \"{1}\"", fileName, e.Message));
				return null;
			}
			finally
			{
				if(null != fileStream)fileStream.Close();
			}
		}

		public XmlDocument ReadXmlDoc()
		{
			XmlDocument doc = new XmlDocument();
			doc.XmlResolver = null;
			if(false == File.Exists(fileName)) return null;
			doc.Load(fileName);
			return doc;
		}

		public string ReadNodeText(XmlDocument theDoc, string node, string language)
		{
			if(null == theDoc) return "";
			string retVal = "";
			#region xpath
/*
/ any element from root
.	Any child element child
. . parent element
@	attribute
[]	arrays
*/
			#region tooltip.xml example
			/*
			<ToolTips>
				<ToolTip id="1">
					<lang id="de">
						<Text>asdfasdfasdf</Text>
					</lang>
				</ToolTip>
				<ToolTip id="2">
					<lang id="de">
						<Text>2asdfasdfasdf</Text>
					</lang>
				</ToolTip>
			</ToolTips>
			*/

			/* 
			<Piktogramm id="60">
				<ToolTip id="string">
					<Text lang="all">Vorlage zum Mischen von Farben</Text>
				</ToolTip>
			</Piktogramm> 
		*/

			#endregion
#endregion
			string xpathString = String.Format("/Piktogramm/ToolTip[@id='{0}']/Text[lang('{1}')]", node, language);
			// should be a unique id - langauge IS all at the moment
			XmlNode xChildNode = theDoc.SelectSingleNode(xpathString);
			if(null != xChildNode)
			{
				retVal = xChildNode.InnerText;
			}
			else
			{
				Logger.Instance().Log(Logger.Severity.Warning, String.Format("ReadNodeText(): Cannot find tooltip for \"{0}\"", node));
			}

			return retVal;
		}

		/// <summary>
		/// Refuses every type of a file that is not of the program's assemblies, System.Drawing or
		/// the collections and version that they hold, so that a file cannot have other types built
		/// while it is read.
		/// </summary>
		private class DataTypeBinder : SerializationBinder
		{
			private static readonly string[] coreTypes = { "System.Collections.ArrayList", "System.Collections.Hashtable",
				"System.Collections.SortedList", "System.Collections.Comparer", "System.Globalization.CompareInfo", "System.Version" };

			public override Type BindToType(string assemblyName, string typeName)
			{
				string name = new System.Reflection.AssemblyName(assemblyName).Name;
				if(name.StartsWith("Galrano.") || "System.Drawing" == name
					|| ("mscorlib" == name && 0 <= Array.IndexOf(coreTypes, typeName.Split('+')[0]))) return null;
				throw new SerializationException(String.Format("type \"{0}\" of \"{1}\" is not read", typeName, assemblyName));
			}
		}
	}
}
