namespace Galrano.Interfaces
{
    /// <summary>
    /// enum für die Shapes.
    /// Bestimmen welche Font-Werte in SetValues(...) gesetzt werden
    /// </summary>
    public enum FontCategory {
        /// <summary>
        /// Selects which font values SetValues copies. All copies every value; each other member
        /// copies one value.
        /// </summary>
        FontName, FontSize, FontStyle, FontColor,
        FontAlignmentHor, FontAlignmentVer, All
    };
}
