/*
 * Orders records by ascending Timestamp. A null record sorts before any non-null one, and two
 * nulls or equal timestamps compare as equal.
 */
using System.Collections.Generic;

public class ItemComparer : IComparer<BaseRecord>
{
	public int Compare(BaseRecord x, BaseRecord y)
	{
		if (x == null && y == null)
		{
			return 0;
		}
		else if (x == null && y != null)
		{
			return -1;
		}
		else if (x != null && y == null)
		{
			return 1;
		}
		else if (x.Timestamp == y.Timestamp)
		{
			return 0;
		}
		else if (x.Timestamp > y.Timestamp)
		{
			return 1;
		}
		else
		{
			return -1;
		}
	}
}
