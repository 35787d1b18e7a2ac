/*
 * Checks two file-level behaviours without the main window. The first is how CSVReader turns a
 * text file into records. The second is how FileManager handles zipped catalogues: unpacked into
 * Data and found again at a later start, and unpacked into the Temp folder. Each test writes its
 * inputs with ShapeFileTests.TempFile and TestCatalogue.Write, then checks both the returned
 * values and the files on disk.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Galrano.Interfaces;
using Galrano.Label_Utils;
using Galrano.Utils;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Galrano.Tests
{
	/// <summary>
	/// Tests of one xUnit collection run one after another, which matters here because they write
	/// to shared folders and change the Temp variable.
	/// </summary>
	[Collection("Model parts")]
	public class CatalogueFileTests
	{
		/// <summary>
		/// Worked cases: CRLF or LF ends a record, runs of empty lines are skipped,
		/// "one;two;three\r" becomes one record whose values are joined by \n, and an empty file
		/// gives no records.
		/// </summary>
		[Theory]
		[InlineData("one\r\ntwo\r\n", new string[] { "one", "two" })]
		[InlineData("one\r\n\r\n\r\ntwo", new string[] { "one", "two" })]
		[InlineData("one;two;three\r", new string[] { "one\ntwo\nthree" })]
		[InlineData("one\ntwo\n", new string[] { "one", "two" })]
		[InlineData("", new string[0])]
		public void ARecordIsALineAndItsValuesBecomeLinesOfTheField(string text, string[] records)
		{
			// the list separator of the regional settings separates the values
			string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			string file = ShapeFileTests.TempFile("records.txt");
			// Semicolons in the inline data stand for the culture's list separator, so the cases
			// hold under any regional settings.
			File.WriteAllText(file, text.Replace(";", separator));
			Assert.Equal(records, new CSVReader().ReadFile(file).ToArray());
		}

		[Fact]
		public void ACatalogueUnpackedFromAZipInDataKeepsItsNameAtTheNextStart()
		{
			string dataDir = Path.Combine(Application.StartupPath, "Data");
			string unpacked = Path.Combine(dataDir, "zipped.cfx");
			string zip = ShapeFileTests.TempFile("zipped.zip");
			Directory.CreateDirectory(dataDir);
			// The catalogue is written beside the temp files and packed under its bare name, so
			// unpacking it must give Data\zipped.cfx.
			TestCatalogue.Write(ShapeFileTests.TempFile("zipped.cfx"), "Gezippt", "Zipped", 1);
			using (ZipOutputStream stream = new ZipOutputStream(File.Create(zip)))
			{
				stream.PutNextEntry(new ZipEntry("zipped.cfx"));
				byte[] bytes = File.ReadAllBytes(ShapeFileTests.TempFile("zipped.cfx"));
				stream.Write(bytes, 0, bytes.Length);
			}
			try
			{
				// as UI_Main.InitFileManager loads Data\*.cfx and Data\*.zip at a start
				IFileManager first = new FileManager();
				first.AddCatalogs(new ArrayList(new string[] { zip }));
				Assert.True(File.Exists(unpacked));
				// The path the first FileManager lists for the catalogue; the second start must
				// list the same one.
				string name = (string)first.GetCatalogFilePathes()[0];

				// the next start finds the unpacked copy; the zip holds nothing newer
				IFileManager next = new FileManager();
				ArrayList found = next.SearchFiles(dataDir, "*.cfx", false);
				// The zip is offered again next to its unpacked copy; found.Count - 1 below means
				// every .cfx found is listed and the zip adds no second catalogue.
				found.Add(zip);
				next.AddCatalogs(found);
				Assert.Contains(name, next.GetCatalogFilePathes().ToArray());
				Assert.Equal(found.Count - 1, next.GetCatalogFilePathes().Count);
			}
			finally
			{
				// Data lies under the startup folder and is shared with other tests, so the
				// unpacked copy is removed even when an assert fails.
				File.Delete(unpacked);
			}
		}

		[Fact]
		public void AZippedCatalogueIsUnpackedInTheTempFolderWhateverFoldersItsNameHolds()
		{
			string temp = Directory.CreateDirectory(ShapeFileTests.TempFile("unpacked")).FullName;
			string zip = ShapeFileTests.TempFile("up.zip");
			// A leftover from an earlier run would make the last assert fail for the wrong reason.
			File.Delete(ShapeFileTests.TempFile("up.cfx"));
			TestCatalogue.Write(Path.Combine(temp, "source.cfx"), "Oben", "Up", 1);
			using (ZipOutputStream stream = new ZipOutputStream(File.Create(zip)))
			{
				// The entry name climbs one folder up; the asserts require the file to land in the
				// unpacking folder under its bare name rather than at TempFile("up.cfx").
				stream.PutNextEntry(new ZipEntry("../up.cfx"));
				byte[] bytes = File.ReadAllBytes(Path.Combine(temp, "source.cfx"));
				stream.Write(bytes, 0, bytes.Length);
			}
			// The Temp variable points at a fresh folder for the test, so the asserts know where
			// the file must appear; the old value is restored in finally.
			string before = Environment.GetEnvironmentVariable("Temp");
			Environment.SetEnvironmentVariable("Temp", temp);
			try
			{
				Assert.NotNull(new FileManager().LoadFile(zip));
				Assert.True(File.Exists(Path.Combine(temp, "up.cfx")));
				Assert.False(File.Exists(ShapeFileTests.TempFile("up.cfx")));
			}
			finally
			{
				Environment.SetEnvironmentVariable("Temp", before);
			}
		}
	}
}
