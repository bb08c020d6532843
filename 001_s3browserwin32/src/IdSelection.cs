/*
 * Records which integer ids are selected for one Grantee, storing each id once in insertion order.
 */
using System;
using System.Collections.Generic;

public class IdSelection
{
    public Grantee context;
    public List<int> selectedIds = new List<int>();
    public IdSelection(Grantee grantee) { context = grantee; }
    public bool IsSelected(int id) { return selectedIds.Contains(id); }
    public void Select(int id) { if (!IsSelected(id)) selectedIds.Add(id); }
}
