/*
 * Contract for a changeable font description with family, name, size, style flags, colour and
 * horizontal and vertical alignment, convertible to and from a Font.
 */
namespace Galrano.Interfaces
{
    using System.Drawing;

    public interface IFontManager
    {
		FontFamily FontFamily { get; set; }
        string FontName { get; set; }
        float FontSize { get; set; }
        bool FontBold { get; set; }
        bool FontItalic { get; set; }
        bool FontUnderline { get; set; }
        Color FontColor { get; set; }
        StringAlignment FontAlignHor { get; set; }
        StringAlignment FontAlignVer { get; set; }
        /// <summary>
        /// The FontCategory value selects which values are taken from fontMgr.
        /// </summary>
        void SetValues(IFontManager fontMgr, FontCategory category);
        Font GetFont();
        void SetFont(Font font);

        /// <summary>
        /// GetCopy returns an untyped object, so the result needs a cast before use.
        /// </summary>
        object GetCopy();
    }
}
