/*
 * Runs a base transfer with a mode name attached as a header, derived in the constructor from an
 * integer code, and logs completion with the bucket and key when the transfer succeeds.
 */
using Newtonsoft.Json;
using System.Security.Cryptography;

public class CodedTask : TransferTask3
{
    readonly string code;

    public override string Status
    {
        get
        {
            if (null != base.Status) return base.Status;
            return string.Format(StringTable.a(113793), this.Code, BucketName, ObjectKey);
        }
    }

    public string Code
    {
        get
        {
            return code;
        }
    }

    protected override void AssignStatus()
    {
        Status = null;
    }

    public CodedTask(string a, DocumentEntry on, int or) : base(a, on, a, on.Name)
    {
        // The converted name is kept so Status shows the same text that was sent in the header.
        code = ModeConverter.ToModeName(or);
        AddHeaderIfAllowed(SecurityTokenHeader, code);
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

        this.SetStatusAndLogInfo(string.Format(StringTable.a(113850), BucketName, ObjectKey));
        return true;
    }
}
