/*
 * Orders entries by Created ascending, with null entries first.
 */
using System.Collections.Generic;

public class GrantComparer : IComparer<EntryBase>
{
    public int Compare(EntryBase x, EntryBase y)
    {
        if (x == null && y == null) return 0;
        if (x != null && y == null) return 1;
        if (x == null && y != null) return -1;
        if (x.Created == y.Created) return 0;
        if (x.Created > y.Created) return 1;
        return -1;
    }
}
