using System.Threading;

public class SignedRequest : ExtendedNode {
	private bool cfg;
	private bool cfh;
	public override string Status {
		get {
			// A null base status falls back to a formatted summary built from the target and
			// source fields.
			return base.Status == null ? string.Format(StringTable.a(112310), JobId, Spec.Name, BucketName, ObjectKey) : base.Status;
		}
	}
	protected override void AssignStatus() {
		Status = null;
	}

	public SignedRequest(string name, FileItem item, string target, string key):base(name, item, target, key) {
	}

	public override bool Do() {
		BucketItem[] items;
		BucketItem item;
		items = base.UpdateAverageSpeed();
		for(int i = 0; i < items.Length; i++) {
			item = items[i];
			this.AddHeader(item);
		}
		this.Completed2 += new AsyncOperation.OperationHandler(this.OnCompleted);
		if(!base.Do()) {
			return false;
		}
		if(isCancelled) {
			return true;
		}
		if(!Split) {
			return Verify();
		}
		// Verification runs only after the async operation reports completion; this thread polls
		// every 100 ms until OnCompleted sets cfg.
		// Blocks with no timeout: if the completion handler never fires, Do never returns.
		while(cfg == false) {
			Thread.Sleep(100);
		}
		return cfh;
	}

	/// <summary>
	/// The token check must pass before the head request runs; either failure copies that task's
	/// ErrorCode and ErrorMessage onto this one.
	/// </summary>
	private bool Verify() {
		TokenValidator validator = new TokenValidator(BucketName, ObjectKey);
		validator.ClientConfig = ClientConfig;
		if(!WorkerPool.ProcessWithRetry(validator) || !validator.IsValid) {
			ErrorCode = validator.ErrorCode;
			ErrorMessage = validator.ErrorMessage;
			return false;
		}
		HeadRequestTask ret = new HeadRequestTask(JobId, Spec);
		ret.ClientConfig = ClientConfig;
		if(!WorkerPool.ProcessWithRetry(ret)) {
			ErrorCode = ret.ErrorCode;
			ErrorMessage = ret.ErrorMessage;
			return false;
		}
		this.SetStatusAndLogInfo(string.Format(StringTable.a(112343), JobId, Spec.Name, BucketName, ObjectKey));

		return true;
	}
	private void OnCompleted(AsyncOperation operation) {
        this.cfh = Verify();
        // Set cfg last so the polling loop never reads cfh before Verify has stored it.
        this.cfg = true;
    }
}
