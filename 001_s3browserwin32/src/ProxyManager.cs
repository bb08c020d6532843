/*
 * Keeps an editable form of an access-control policy as a list of IdSelection entries, one per
 * grantee, each holding the permission numbers chosen for it. Both constructors seed four default
 * entries, with the owner first. The policy constructor then merges the policy's grants into those
 * entries through SetRule, which matches grantees by Identifier. The public methods edit that
 * list, ToSettings turns it back into a policy, and ToText renders the entries of grantee types 2
 * and 1 as text. Validate looks only at the policy stored at construction, not at later edits.
 */
using System.Collections.Generic;
using System.Linq;

public class ProxyManager
{
    /// <summary>
    /// Set once in a constructor and only read afterwards, by Validate.
    /// </summary>
    private AccessControlPolicy sourcePolicy;

    public Grantee DefaultAddress = new Grantee();

    private List<IdSelection> selections = new List<IdSelection>();

    public ProxyManager(AccessControlPolicy policy)
    {
        sourcePolicy = policy;

        // DefaultAddress must be set before AddDefaultSelections runs, since that call builds the
        // first entry from it; run earlier, the entry would hold the initializer's empty Grantee.
        this.DefaultAddress = policy.Owner;

        this.AddDefaultSelections();

        // Each grant merges into the first entry whose grantee has the same Identifier, so several
        // grants for one grantee end up in one entry.
        foreach (Grant grant in policy.Grants)
        {
            this.SetRule(grant);
        }
    }

    public ProxyManager(Grantee owner)
    {
        this.DefaultAddress = owner;
        this.AddDefaultSelections();
        // The snapshot is taken before any grant is merged, so later SetRule calls never change
        // what Validate checks.
        this.sourcePolicy = this.ToSettings();
    }

    public AccessControlPolicy ToSettings()
    {
        AccessControlPolicy permissions = new AccessControlPolicy();

        // Build array of permissions from the selections
        List<Grant> permission_list = new List<Grant>();

        // Loop around grantees
        foreach (IdSelection selection in this.selections)
        {
            // Loop around permissions
            foreach (int num in selection.selectedIds)
            {
                // Produces one Grant per grantee and permission, in entry order and then selection
                // order; an entry with no ids contributes nothing, so a default entry shows up
                // only once something is selected for it.
                permission_list.Add(new Grant(selection.context, num));
            }
        }
        permissions.Owner = this.DefaultAddress;
        permissions.Grants = permission_list.ToArray();
        return permissions;
    }

    /// <summary>
    /// Checks the policy passed to the constructor, not the current selections. One built from a
    /// grantee alone checks an empty policy.
    /// </summary>
    public BucketItem Validate()
    {
        Grant[] grants = this.sourcePolicy.Grants;

        // A single grant passes when it gives permission 4 to the owner's identifier. For example,
        // {owner, 4} returns the item decoded from 37462 and 37464.
        if (grants.Length == 1)
        {
            if (this.IsDefaultAddress(grants[0].Grantee) && 4 == grants[0].Permission)
                return new BucketItem(StringTable.Decode(37462), StringTable.Decode(37464));
        }

        if (2 != grants.Length)
        {
            return null;
        }

        // With exactly two grants, each must be either a grantee of type 2 with permission 0 or
        // the owner with permission 4, and the first mismatch returns null. For example, {owner,
        // 4} with {type 2, 0} gives the second item, while {owner, 4} with {type 2, 1} gives null.
        for (int k = 0; k < grants.Length; k++)
        {
            Grant obj = grants[k];

            if (2 == obj.Grantee.GranteeType)
            {
                if (obj.Permission != 0)
                {
                    return null;
                }
            }
            else
            {
                if (!this.IsDefaultAddress(obj.Grantee))
                {
                    return null;
                }
                if (4 != obj.Permission)
                {
                    return null;
                }
            }
        }

        return new BucketItem(StringTable.Decode(37462), StringTable.Decode(37440));
    }

    public string ToText()
    {

        // Each permission name gets the same decoded separator after it, so the last name in
        // either list also ends with it.
        string userAuthenticatedUsersPermissions = string.Empty;

        string publicPermissions = string.Empty;

        // Loop around grantees
        foreach (IdSelection selection in this.selections)
        {
            // Loop around permissions
            foreach (int num in selection.selectedIds)
            {
                if (2 == selection.context.GranteeType)
                    userAuthenticatedUsersPermissions += Permissions2.GetPermissionName(num) + StringTable.Decode(37492);
                if (1 == selection.context.GranteeType)
                    publicPermissions += Permissions2.GetPermissionName(num) + StringTable.Decode(37492);
            }
        }

        string s = string.Empty;

        if (!string.IsNullOrEmpty(userAuthenticatedUsersPermissions))
        {
            s = s + StringTable.Decode(37494) + userAuthenticatedUsersPermissions;
        }

        // The joining text is added whenever the type 2 part exists, even if no type 1 part
        // follows; with only type 1 permissions, the result starts directly at that part's prefix.
        if (!string.IsNullOrEmpty(s))
        {
            s += StringTable.Decode(37499);
        }

        if (!string.IsNullOrEmpty(publicPermissions))
        {
            s = s + StringTable.Decode(37477) + publicPermissions;
        }
        return s;
    }


    public void RemoveEmptyEntries()
    {
        // To make it easier to delete from the collection
        List<IdSelection> grantees_to_remove = new List<IdSelection>();

        // Loop around grantees
        foreach (IdSelection selection in this.selections)
        {
            // Find the grantee in the list
            int num = selection.context.GranteeType;
            // Every entry of grantee type 2 or 1 is removed, whatever ids it holds, while entries
            // of other types stay even when empty.
            if (2 == num)
            {
                grantees_to_remove.Add(selection);
                continue;
            }
            if (1 == num)
            {
                grantees_to_remove.Add(selection);
                continue;
            }
        }

        // Remove grantees
        foreach (IdSelection selection2 in grantees_to_remove)
        {
            // Removal happens in this second loop because changing a List while a foreach
            // enumerates it throws InvalidOperationException.
            this.selections.Remove(selection2);
        }
    }

    public void SetRule(Grant grant)
    {
        // Loop around grantees
        foreach (IdSelection selection in this.selections)
        {
            // Find the grantee in the list
            if (grant.Grantee.Identifier != selection.context.Identifier)
            {
                continue;
            }

            // Found the grantee, add permission
            selection.Select(grant.Permission);
            // Only the first matching entry is updated, and returning here stops a second entry
            // from being added for a grantee already listed.
            return;
        }

        // Could not find grantee - add it

        IdSelection selection2 = new IdSelection(grant.Grantee);
        selection2.Select(grant.Permission);
        this.selections.Add(selection2);
    }

    public void ClearValues()
    {
        foreach (IdSelection selection in this.selections)
        {
            // Grantee entries, the defaults included, stay in place with their ids emptied, so
            // ToSettings then yields no grants.
            selection.selectedIds.Clear();
        }
    }


    public void RemoveValue(Grant grant)
    {
        // Loop around grantees
        foreach (IdSelection selection in this.selections)
        {
            // Find the grantee in the list
            if (grant.Grantee.Identifier != selection.context.Identifier)
            {
                continue;
            }
            // Found the grantee, remove permission
            selection.selectedIds.Remove(grant.Permission);
            // Stops at the first entry with that Identifier; if none matches, nothing changes.
            break;
        }
    }

    public void RemoveAddress(Grantee grantee)
    {
        // Loop around grantees
        foreach (IdSelection selection in this.selections)
        {
            // Find the grantee in the list
            if (grantee.Identifier != selection.context.Identifier)
            {
                continue;
            }
            // Found the grantee, remove it
            this.selections.Remove(selection);
            // This break must follow Remove directly, because resuming the foreach after the list
            // has changed throws InvalidOperationException.
            break;
        }
    }

    public bool IsDefaultAddress(Grantee grantee)
    {
        // Only Identifier is compared, so any Grantee object carrying the owner's identifier
        // counts as the owner.
        return this.DefaultAddress.Identifier == grantee.Identifier;
    }

    private void AddDefaultSelections()
    {
        this.selections.Add(new IdSelection(DefaultAddress));
        this.selections.Add(new IdSelection(new CanonicalUserGrantee()));
        this.selections.Add(new IdSelection(new EmailGrantee()));
        this.selections.Add(new IdSelection(new GroupGrantee()));
    }
}
