namespace Galrano.Interfaces
{
	/// <summary>
	/// enum für die RandGriffe( Sizer )
	/// </summary>
	public enum SizerType {None, TopLeft, Top, TopRight, Left, 
        /// <summary>
        /// Handles around a shape. None means no handle was hit.
        /// </summary>
        Right, BottomLeft, Bottom, BottomRight};
}
