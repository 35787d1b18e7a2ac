/*
 * Contract for reading and writing a shape's text, size and font manager in a document; the line
 * colour can only be set here, not read.
 */
namespace Galrano.Interfaces 
{
	using System.Drawing;

	public interface IDocumentAccessor
    {
        void SetText(string text);
        void SetWidth(int width);
        void SetHeight(int height);
        void SetFontManager(IFontManager fontMgr);
        void SetLineColor(Color lineColor);
        string GetText();
        int GetWidth();
        int GetHeight();
        IFontManager GetFontManager();
	}
}
