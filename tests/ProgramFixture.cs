using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Galrano.AppManager;
using Galrano.Document;
using Galrano.Interfaces;
using Galrano.Label_Utils;
using Galrano.UI_Label;
using Galrano.Utils;
using Xunit;
using Xunit.Abstractions;

// Windows Forms under Mono must not be used from two threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("Galrano.Tests.ProgramLast", "Galrano.Tests")]

namespace Galrano.Tests
{
	/// <summary>
	/// Starts the program once, as MainLabel does (AppManagerLabel.Init and Run) and as a new user
	/// (no settings file) with one catalogue in Data\ and a symbol for it in Symbols\, on a
	/// thread of its own; tests act on its main window through OnUI. It ends through File > Exit,
	/// which must leave the settings for the next start.
	/// </summary>
	public class ProgramFixture : IDisposable
	{
		public static readonly string SettingsFile = Path.Combine(Application.StartupPath, "settings_Label.xml");
		public static readonly string DataDir = Path.Combine(Application.StartupPath, "Data");
		public static readonly string Catalogue = Path.Combine(DataDir, "start.cfx");
		public static readonly string SymbolDir = Path.Combine(Application.StartupPath, "Symbols");
		public UI_Main Main;
		private readonly Thread thread;

		public ProgramFixture()
		{
			File.Delete(SettingsFile);
			if (Directory.Exists(DataDir))
			{
				Directory.Delete(DataDir, true);
			}
			Directory.CreateDirectory(DataDir);
			TestCatalogue.Write(Catalogue, "Gefahrstoffe", "Hazardous substances", 3);
			if (Directory.Exists(SymbolDir))
			{
				Directory.Delete(SymbolDir, true);
			}
			string symbols = Directory.CreateDirectory(Path.Combine(SymbolDir, "Gefahrstoffe")).FullName;
			new Bitmap(40, 20).Save(Path.Combine(symbols, "red.png"), ImageFormat.Png);
			File.WriteAllText(Path.Combine(symbols, "tooltip.xml"),
				"<Piktogramm><ToolTip id=\"red.png\"><Text xml:lang=\"deutsch\">Rot</Text><Text xml:lang=\"english\">Red</Text></ToolTip></Piktogramm>");
			LabelSettings.Instance().Language = null;
			ManualResetEvent shown = new ManualResetEvent(false);
			thread = new Thread(() =>
			{
				AppManagerLabel app = new AppManagerLabel();
				app.Init();
				Main = Get<UI_Main>(app, "ui_Main");
				Main.Shown += delegate { shown.Set(); };
				app.Run(new string[0]);
			});
			thread.Start();
			Assert.True(shown.WaitOne(60000), "the main window did not open");
		}

		public void OnUI(Action action)
		{
			Main.Invoke(action);
		}

		/// <summary>
		/// The first label of a product of the catalogue's first product line.
		/// </summary>
		public static ILabel Template(int product = 0)
		{
			IProductLine line = (IProductLine)UIToolBox.Instance().GetModel().GetBusinessUnit().GetProductLines()[0];
			return (ILabel)((IProduct)line.GetProducts()[product]).GetLabels()[0];
		}

		/// <summary>
		/// A new document with labels of the catalogue's first product, inserted as Insert does.
		/// </summary>
		public ArrayList NewDocumentWithLabels(int count)
		{
			Main.CreateNewDocument();
			ArrayList labels = new ArrayList();
			for (int i = 0; i < count; i++)
			{
				labels.Add(Main.AddLabel(Template(), false));
			}
			return labels;
		}

		/// <summary>
		/// Answers the message box that the next call shows; counted is told of each answer.
		/// </summary>
		public void Answer(DialogResult answer, Action counted)
		{
			Main.BeginInvoke(new MethodInvoker(() =>
			{
				foreach (Form form in new ArrayList(Application.OpenForms))
				{
					if (form.Modal)
					{
						counted();
						form.DialogResult = answer;
					}
				}
			}));
		}

		/// <summary>
		/// Clicks a button of the main toolbar, named by its field.
		/// </summary>
		public void ToolBar(string button)
		{
			ToolBar bar = Get<ToolBar>(Main, "ignore_mainToolBar");
			Call(Main, "mainToolBarClick", bar, new ToolBarButtonClickEventArgs(Get<ToolBarButton>(Main, button)));
		}

		/// <summary>
		/// Calls a method of the target by name, picked by the types of the arguments.
		/// </summary>
		public static object Call(object target, string method, params object[] args)
		{
			Type[] types = Array.ConvertAll(args, a => a.GetType());
			MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
			return m.Invoke(target, args);
		}

		public static T Get<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		public void Dispose()
		{
			string language = LabelSettings.Instance().Language;
			OnUI(() =>
			{
				DocumentManager.Instance().GetDocument().IsDirty = false;
				Main.mi_Exit_Click(null, EventArgs.Empty);
			});
			Assert.True(thread.Join(30000), "the program did not end");
			LabelSettings saved = (LabelSettings)new MyXmlReader(SettingsFile).ReadDataRoot();
			Assert.Equal(language, saved.Language);
		}
	}

	[CollectionDefinition("Program")]
	public class ProgramCollection : ICollectionFixture<ProgramFixture>
	{
	}

	/// <summary>
	/// The running program shares the singletons (settings, tools) with the other tests, which
	/// expect them as they are before a start; xunit's own order of collections varies from run
	/// to run.
	/// </summary>
	public class ProgramLast : ITestCollectionOrderer
	{
		public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
		{
			return testCollections.OrderBy(c => c.DisplayName == "Program" ? 1 : 0);
		}
	}
}
