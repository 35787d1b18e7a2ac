namespace Galrano.Interfaces
{
	/// <summary>
	/// enum für die RandGriffe( Sizer )
	/// </summary>
	public enum SizerType {None, TopLeft, Top, TopRight, Left, 
        /// <summary>
        /// Handles around a shape. None means no handle was hit.
        /// </summary>
        Right, BottomLeft, Bottom, BottomRight,
        // other spellings that the parts use
        NONE = None, SizerNone = None, SizerTopLeft = TopLeft, SizerTop = Top, SizerTopRight = TopRight, SizerLeft = Left,
        SizerRight = Right, SizerBottomLeft = BottomLeft, SizerBottom = Bottom, SizerBottomRight = BottomRight};
}
