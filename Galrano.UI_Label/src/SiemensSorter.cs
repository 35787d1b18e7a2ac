/*
 * Reorders a list in place so that items whose criteria text matches a name in the order list come
 * first, grouped in that order, and all unmatched items follow in their original relative order.
 * An ISortCriteria supplies each item's text; the two criteria classes here read the Text of menu
 * items and tab pages.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Galrano.UI_Utils;
using Galrano.UI_Label.Controls;

namespace Galrano.UI_Label
{
	public class MenuSortCriteria : ISortCriteria
	{
		public MenuSortCriteria()
		{}

		/// <summary>
		/// The type is compared exactly, so subclasses and any other objects give null and never
		/// match a name.
		/// </summary>
		public object GetCriteria(object obj)
		{
			if(obj.GetType() ==typeof(CustomMenuItem) )
			{
				return ((CustomMenuItem)obj).Text;
			}
			return null;
		}
	}

	public class SiemensSorter
	{
		private ISortCriteria sortCriteria = null;

		private IList order = null;

		public SiemensSorter(IList sortOrdner)
		{
			order = sortOrdner;
		}

		public void SetOrder(IList order)
		{
			this.order = order;
		}


		public void SetCriteria(ISortCriteria sortCriteria)
		{
			this.sortCriteria = sortCriteria;
		}

		/// <summary>
		/// Example: [C, A, B] with order ["A", "B"]: A is moved to the end, giving [C, B, A] and
		/// count 2; B gives [C, A, B] and count 1; then the single unmatched item C is moved to the
		/// end, giving [A, B, C].
		/// </summary>
		public void Sort(IList listToSort)
		{
			if( order == null || sortCriteria == null || listToSort == null || 1 == listToSort.Count )
			{
				return;	// nix zu sortieren
			}

			int count = listToSort.Count;

			// Every entry in order must be a string, because the loop casts each one.
			foreach(string curName in order)
			{
				IList matches = FindInList(listToSort, curName);
				if(matches.Count != 0)
				{
					foreach(object o in matches)
					{
						if(o != null)
						{
							listToSort.Remove(o);
							listToSort.Add(o);
							count--;
						}
					}
				}
			}
			// Matched items were appended one by one, so the count unmatched items are still at
			// the front and are moved behind them here; an empty list gives CopyToEndOfList(0,
			// -1), which does nothing.
			CopyToEndOfList(0, count-1, listToSort);
		}

		private void CopyToEndOfList(int beginIdx, int endIdx, IList listToSort)
		{

			for(int i = beginIdx; i <= endIdx; i++)
			{
				// Always takes the item at beginIdx, because each removal shifts the next item
				// into that slot.
				object o = listToSort[beginIdx];
				listToSort.Remove(o);	// Position is now free

				listToSort.Add(o);	//paste at the end of list
			}
		}


		/// <summary>
		/// Return an IList of all Objects where criteria equals curName
		/// </summary>
		/// <param name="listToSort"></param>
		/// <param name="curName"></param>
		/// <returns></returns>
		private IList FindInList(IList listToSort, string curName)
		{
			ArrayList result = new ArrayList();
			foreach(object o in  listToSort)
			{
				object criteria = sortCriteria.GetCriteria(o);	// subject of searching

				if(criteria != null && curName == Convert.ToString(criteria) )
				{
					result.Add(o);	// put into result array
				}
			}
			return result;
		}
	}

	public class TabPageSortCriteria : ISortCriteria
	{
		public TabPageSortCriteria()
		{}

		public object GetCriteria(object obj)
		{
			if(obj.GetType() ==typeof(MyTabPage) )
			{
				return ((MyTabPage)obj).Text;
			}
			return null;
		}
	}
}
