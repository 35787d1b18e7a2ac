/*
 * Saves one object of each shape kind, together with a symbol inside a text field, a custom shape,
 * a group shape and a page format, through FileManager. It then loads the file back and checks
 * types, geometry and the properties set on each object. It also checks that a file holding an
 * object of a type the program does not write loads as null. TempFile gives a path in a folder
 * under the system temp directory, which ProgramTests uses as well.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using Galrano.Interfaces;
using Galrano.Utils;
using Xunit;

namespace Galrano.Tests
{
	public class ShapeFileTests
	{
		public static string TempFile(string name)
		{
			// Directory.CreateDirectory does nothing when the folder exists, so repeated calls are
			// harmless.
			string dir = Path.Combine(Path.GetTempPath(), "galrano-tests");
			Directory.CreateDirectory(dir);
			return Path.Combine(dir, name);
		}

		[Fact]
		public void EveryShapeAndPageFormatComesBackFromAFile()
		{
			ShapeToolBox st = ShapeToolBox.Instance();
			Rect rect = (Rect)st.CreateRect(null, 200, 100, new Point(10, 20));
			rect.Angle = 30;
			rect.LineColor = Color.Red;
			rect.Mode = "-";
			Ellipse ellipse = (Ellipse)st.CreateEllipse(null, 300, 150, new Point(400, 500));
			Circle circle = (Circle)st.CreateCircle(null, 70, new Point(600, 700));
			Formular formular = (Formular)st.CreateFormular(null, 210, 297, new Point(1, 2));
			ConstText constText = (ConstText)st.CreateConstText(null, 100, 50, new Point(3, 4), "Achtung");
			constText.FontMgr.FontSize = 14;
			constText.FontMgr.FontBold = true;
			DecoLine decoLine = (DecoLine)st.CreateDecoLine(null, 500, 12, new Point(5, 6));
			TextField textField = (TextField)st.CreateTextField(null, 400, 80, new Point(7, 8));
			textField.Text = "Feld";
			textField.IsReadOnly = true;
			// The symbol goes into the text field and is also saved in the list on its own.
			Symbol symbol = new Symbol(new Bitmap(16, 8), new Point(9, 10));
			textField.AddSymbol(symbol);
			CustomShape custom = new CustomShape(null);
			custom.AddShape(st.CreateRect(null, 10, 10, new Point(0, 0)));
			custom.AddShape(st.CreateCircle(null, 5, new Point(30, 30)));
			GroupShape group = new GroupShape(null);
			group.AddShape((Shape)st.CreateRect(null, 20, 20, new Point(100, 100)));
			PageFormat pageFormat = new PageFormat();
			pageFormat.SetLandscape(true);
			pageFormat.PageBorder.Left = 50;

			// The order matters: the checks below read the loaded items by index.
			ArrayList saved = new ArrayList(new object[] { rect, ellipse, circle, formular, constText, decoLine, textField, symbol, custom, group, pageFormat });
			string file = TempFile("shapes.lfx");
			Assert.True(new FileManager().SaveFile(file, saved));
			ArrayList loaded = (ArrayList)new FileManager().LoadFile(file);

			Assert.Equal(saved.Count, loaded.Count);
			// The last item is the page format, not a shape, so the loop stops before it.
			for (int i = 0; i < saved.Count - 1; i++)
			{
				IShape a = (IShape)saved[i], b = (IShape)loaded[i];
				Assert.IsType(a.GetType(), b);
				Assert.Equal(a.GetBoundingRect(), b.GetBoundingRect());
				Assert.Equal(a.GetAngle(), b.GetAngle());
				Assert.Equal(a.Mode, b.Mode);
				Assert.Equal(a.IsReadOnly, b.IsReadOnly);
			}
			Assert.Equal(Color.Red.ToArgb(), ((Rect)loaded[0]).LineColor.ToArgb());
			Assert.Equal("Achtung", ((ConstText)loaded[4]).Text);
			Assert.Equal(14f, ((ConstText)loaded[4]).FontMgr.FontSize);
			Assert.True(((ConstText)loaded[4]).FontMgr.FontBold);
			Assert.Equal(12, ((DecoLine)loaded[5]).LineWidth);
			TextField field = (TextField)loaded[6];
			Assert.Equal("Feld", field.Text);
			// The symbol in the loaded text field is the very object loaded at index 7, so the
			// shared reference survives the file.
			Assert.Same(loaded[7], field.GetSymbols()[0]);
			Assert.Equal(new Size(16, 8), ((Symbol)loaded[7]).Img.Size);
			Assert.Equal(2, ((CustomShape)loaded[8]).Shapes.Count);
			Assert.Equal(1, ((GroupShape)loaded[9]).Count);
			IPageFormat format = (IPageFormat)loaded[10];
			// Worked: landscape swaps A4's 2100 by 2970 to 2970 by 2100.
			Assert.Equal(new Size(2970, 2100), format.GetPageSize());
			Assert.True(format.IsLandscape());
			Assert.Equal(50, format.PageBorder.Left);

			// a file of a type that the program does not write is not read
			Assert.True(new FileManager().SaveFile(file, new System.Uri("http://example.org/")));
			// Saving the Uri succeeds, but loading it gives null.
			Assert.Null(new FileManager().LoadFile(file));
		}
	}
}
