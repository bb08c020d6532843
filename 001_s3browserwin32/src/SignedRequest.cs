using System.Threading;

public class SignedRequest : ExtendedNode {
	private bool cfg;
	private bool cfh;
	public override string Status {
		get {
			// A null base status falls back to a formatted summary built from the target and
			// source fields.
			return base.Status == null ? string.Format(StringTable.a(112310), cez, cfa.bye, fl_, fm_) : base.Status;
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
		items = base.a();
		for(int i = 0; i < items.Length; i++) {
			item = items[i];
			this.j(item);
		}
		if(!base.Do()) {
			return false;
		}
		if(!bww) {
			return true;
		}
		if(!cey) {
			return Verify();
		}
		// Verification runs only after the async operation reports completion; this thread polls
		// every 100 ms until OnCompleted sets cfg.
		this.cex += new AsyncOperation.OperationHandler(this.OnCompleted);
		// Blocks with no timeout: if the completion handler never fires, Do never returns.
		while(cfg == false) {
			Thread.Sleep(100);
		}
		return cfh;
	}

	/// <summary>
	/// The token check must pass before the head request runs; either failure copies that task's
	/// fv_ and fw_ onto this one.
	/// </summary>
	private bool Verify() {
		TokenValidator validator = new TokenValidator(fl_, fm_);
		validator.ft_ = ft_;
		if(!WorkerPool.ProcessWithRetry(validator) || !validator.IsValid) {
			fv_ = validator.fv_;
			fw_ = validator.fw_;
			return false;
		}
		HeadRequestTask ret = new HeadRequestTask(cez, cfa);
		ret.ft_ = ft_;
		if(!WorkerPool.ProcessWithRetry(ret)) {
			fv_ = ret.fv_;
			fw_ = ret.fw_;
			return false;
		}
		this.aa(string.Format(StringTable.a(112343), cez, cfa.bye, fl_, fm_));

		return true;
	}
	private void OnCompleted(AsyncOperation operation) {
        this.cfh = Verify();
        // Set cfg last so the polling loop never reads cfh before Verify has stored it.
        this.cfg = true;
    }
}
