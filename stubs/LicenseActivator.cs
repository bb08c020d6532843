// Stand-in for the licence service. It always answers unlicensed: the program
// runs as a trial, with the trial limits and messages of its own code in force.
// It makes no key and accepts none: every activation or licence request ends in
// its error path, and SaveAndVerify never reports success (0).
internal class LicenseActivator : AsyncOperation
{
    public static bool IsTrial => true;

    public static bool IsLicensed => false;

    public static string DeviceId => string.Empty;

    private readonly int mode;

    public LicenseActivator(int mode, string key)
    {
        this.mode = mode;
        AssignStatus();
    }

    protected override void AssignStatus()
    {
        Status = "licence request " + mode;
    }

    public override bool Do()
    {
        ErrorCode = "LicenceRefused";
        ErrorMessage = "The licence service refuses every request.";
        return false;
    }

    public int SaveAndVerify() => 1;
}
