/// <summary>
/// Runs the inherited transfer for a job, then checks the object with a ValidationOperation and a
/// CacheProbeTask. Execute first copies the headers from base.UpdateAverageSpeed onto the request.
/// If Split is false, it validates at once. Otherwise it waits until OnSplitCompleted has run the
/// same validation and stored the result.
/// </summary>
public class ValidatedOperation : TransferTask3 {
    private bool splitCompleted;
    private bool splitResult;
    public override string Status {
        get {
            if (base.Status != null) {
                return base.Status;
            }
            return string.Format(StringTable.a(113899), JobId, Spec.Name, BucketName, ObjectKey);
        }
    }
    protected override void AssignStatus() {
        Status = null;
    }
    public ValidatedOperation(string jobId, DocumentEntry spec, string bucketName, string objectKey) : base(jobId, spec, bucketName, objectKey) {
    }
    public override bool Execute() {
        NamedItem[] headers = base.UpdateAverageSpeed();
        for (int i = 0; i < headers.Length; i++) {
            AddHeader(headers[i]);
        }
        // The handler is attached before base.Execute starts, so completion raised during that
        // work is not missed.
        Completed2 += OnSplitCompleted;
        if (!base.Execute()) {
            return false;
        }
        if (isCancelled) {
            return true;
        }
        if (!Split) {
            return Validate();
        }
        // Checks the flag every 100 ms, and the wait ends only once OnSplitCompleted has set it.
        while (!splitCompleted) {
            System.Threading.Thread.Sleep(100);
        }
        return splitResult;
    }
    private bool Validate() {
        ValidationOperation validation = new ValidationOperation(BucketName, ObjectKey);
        validation.ClientConfig = ClientConfig;
        // Either a false result from AccountController.d or IsValid being false fails the check,
        // and the validation's error fields are copied.
        if (!AccountController.d(validation) || !validation.IsValid) {
            ErrorCode = validation.ErrorCode;
            ErrorMessage = validation.ErrorMessage;
            return false;
        }
        CacheProbeTask probe = new CacheProbeTask(JobId, Spec);
        probe.ClientConfig = ClientConfig;
        if (AccountController.d(probe)) {
            SetStatusAndLogInfo(string.Format(StringTable.a(113908), JobId, Spec.Name, BucketName, ObjectKey));
            return true;
        }
        ErrorCode = probe.ErrorCode;
        ErrorMessage = probe.ErrorMessage;
        return false;
    }
    private void OnSplitCompleted(AsyncOperation task) {
        splitResult = Validate();
        splitCompleted = true;
    }
}
