/*
 * Contract for arranging labels in lines on a page: labels are added or removed with a spacing,
 * lines are rebuilt from a list, and the current top and bottom are measured against the page
 * border.
 */
namespace Galrano.Interfaces
{
	using System.Collections;

	public interface ILineManager
	{
		void AddLabel(ILabel label, IPageBorder pageBorder, int spacing);
		void InitLines(ArrayList labels, IPageBorder pageBorder, int spacing);
		void RemoveLabel(ILabel label, int spacing);
		void AddLine();
		ArrayList GetLines();
		int GetCurTop(IPageBorder pageBorder);
		int GetCurBottom(IPageBorder pageBorder);
		void ClearLines();
		void SetCurLine(ILabel label);
	}
}
