/*
 * Sorts by several keys: the first sorter sets the primary order and each later one breaks
 * remaining ties, each in its own direction.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Util
{
	public class LinqSorter<T>
	{
		public SorterFunc<T> func;
		public SortOrder order;
	}

	public static class LinqExtension
	{
		public static T[] SortOrderBy<T>(this IEnumerable<T> source, params LinqSorter<T>[] sorters)
		{
			IOrderedEnumerable<T> ret = null;
			for (int i = 0; i < sorters.Length; i++)
			{
				// Declared inside the loop so each lambda captures its own sorter; the keys run
				// only at ToArray.
				var sorter = sorters[i];
				if (i == 0)
				{
					if (SortOrder.Ascending == sorter.order)
					{
						ret = source.OrderBy(elm => sorter.func(elm));
					}
					else
					{
						ret = source.OrderByDescending(elm => sorter.func(elm));
					}
				}
				else
				{
					if (SortOrder.Ascending == sorter.order)
					{
						ret = ret.ThenBy(elm => sorter.func(elm));
					}
					else
					{
						ret = ret.ThenByDescending(elm => sorter.func(elm));
					}

				}
			}
			return ret.ToArray();
		}
	}
}
