public class TokenValidator : AsyncOperation {
	private bool isValid;
	protected override void AssignStatus() {
		Status = null;
	}
	public TokenValidator(string bucket, string key) {
		BucketName = bucket;
		ObjectKey = key;
		AssignStatus();
	}

	public bool IsValid {
		get {
			return this.isValid;
		}
	}
	public override bool Do() {
		if(!base.Do()) {
			return false;
		}
		if(isCancelled) {
			return true;
		}
		HeaderFetchTask ret = new HeaderFetchTask(BucketName, new FileItem(ObjectKey));
		ret.ClientConfig = ClientConfig;
		if(!WorkerPool.ProcessWithRetry(ret)) {
			ErrorCode = ret.ErrorCode;
			ErrorMessage = ret.ErrorMessage;
			// One specific ErrorCode value from the fetch still counts as a completed check rather than
			// a failure.
			if(StringTable.a(19606) != ret.ErrorCode) {
				return false;
			}
		}
		// A negative TimeoutTicks from the fetch marks the token invalid.
		this.isValid = (ret.TimeoutTicks < 0 ? false : true);

		return true;
	}
}
