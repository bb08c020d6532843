public class TokenValidator : AsyncOperation {
	private bool isValid;
	protected override void AssignStatus() {
		Status = null;
	}
	public TokenValidator(string bucket, string key) {
		fl_ = bucket;
		fm_ = key;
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
		if(!bww) {
			return true;
		}
		HeaderFetchTask ret = new HeaderFetchTask(fl_, new FileItem(fm_));
		ret.ft_ = ft_;
		if(!WorkerPool.ProcessWithRetry(ret)) {
			fv_ = ret.fv_;
			fw_ = ret.fw_;
			// One specific fv_ value from the fetch still counts as a completed check rather than
			// a failure.
			if(StringTable.a(19606) != ret.fv_) {
				return false;
			}
		}
		// A negative fz_ from the fetch marks the token invalid.
		this.isValid = (ret.fz_ < 0 ? false : true);

		return true;
	}
}
