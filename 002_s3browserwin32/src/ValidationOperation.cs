/// <summary>
/// Reports whether an object passes a check. Execute fetches its headers through a HeaderFetchTask
/// and derives IsValid from the fetched TimeoutTicks.
/// </summary>
public class ValidationOperation : AsyncOperation {
    private bool isValid;
    protected override void AssignStatus() {
        Status = null;
    }
    public ValidationOperation(string bucketName, string objectKey) {
        BucketName = bucketName;
        ObjectKey = objectKey;
        AssignStatus();
    }
    public bool IsValid {
        get {
            return isValid;
        }
    }
    public override bool Execute() {
        if (!base.Execute()) {
            return false;
        }
        if (isCancelled) {
            return true;
        }
        HeaderFetchTask fetch = new HeaderFetchTask(BucketName, new DocumentEntry(ObjectKey));
        fetch.ClientConfig = ClientConfig;
        if (!AccountController.d(fetch)) {
            ErrorCode = fetch.ErrorCode;
            ErrorMessage = fetch.ErrorMessage;
            // Only this one error code lets execution continue, and the copied error fields are
            // kept; any other failure returns false.
            if (StringTable.a(18123) != fetch.ErrorCode) {
                return false;
            }
        }
        // TimeoutTicks of zero or more counts as valid, so 0 passes and -1 fails.
        isValid = fetch.TimeoutTicks >= 0L;
        return true;
    }
}
