/*
 * Contract for a paper format with name, size, border, two rectangles and orientation; Clone
 * returns IPageFormat, so no cast is needed.
 */
namespace Galrano.Interfaces 
{
	using System.Drawing;

	public interface IPageFormat 
	{
		string PaperName {get; set;}
		int PageWidth {get; set;}
		int PageHeight {get; set;}
		IPageBorder PageBorder {get; set;}
		Rectangle Rect {get; set;}
		Rectangle ClRect {get; set;}
		bool IsLandscape();
		void SetLandscape(bool bLandscape);
		void InitOrientation();
		Size GetPageSize();
		void SetPageSize(Size size);
		IPageFormat Clone();
	}
}
