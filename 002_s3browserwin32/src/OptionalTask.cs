/*
 * Runs a base transfer whose status and log wording depend on a required flag; when the flag is
 * false the constructor also adds a content-SHA256 header before anything executes.
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;

public class OptionalTask : TransferTask3
{
    readonly bool required;

    public bool IsRequired
    {
        get
        {
            return required;
        }
    }

    public override string Status
    {
        get
        {
            var astatus = base.Status;
            if (null != astatus) return astatus;

            // Both formats take the same bucket and key arguments; only the template differs by
            // the flag.
            if (false == required)
            {
                return string.Format(StringTable.a(113980), BucketName, ObjectKey);
            }

            return String.Format(StringTable.a(113985), BucketName, ObjectKey);
        }
    }
    protected override void AssignStatus()
    {
        Status = null;
    }

    public OptionalTask(string a, DocumentEntry on, bool or) : base(a, on, a, on.Name)
    {
        required = or;
        if (!required) AddHeaderIfAllowed(ContentSha256Header, StringTable.a(34523));
    }

    public override bool Execute()
    {
        if (isCancelled)
        {
            return true;
        }

        if (false == base.Execute())
        {
            return false;
        }

        // The flag picks the word for the first placeholder, ahead of the bucket and key.
        this.SetStatusAndLogInfo(string.Format(StringTable.a(114006), (required ? StringTable.a(113803) : StringTable.a(114045)), BucketName, ObjectKey));
        return true;
    }
}
