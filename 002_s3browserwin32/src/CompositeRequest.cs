/*
 * Gathers bucket-level and then object-level permission entries by running two ItemListRequest
 * operations in turn through AccountController.d and collecting their items into one list exposed
 * as Results. If either sub-request fails, its error code and message are copied here and false is
 * returned, so the second listing never runs after a failed first one. The codes "Error" and
 * "InvalidURI" also stop the operation, and Finally turns them into state 7.
 */
using System.Collections.Generic;

public class CompositeRequest : AsyncOperation {
	/// <summary>
	/// Bucket entries are added before object entries, so Results keeps that order.
	/// </summary>
	private List<Resource> chg = new List<Resource>();

	public Resource[] Results {
		get {
			return this.chg.ToArray();
		}
	}

	protected override void AssignStatus() {
		this.Status = "Fetching permissions ...";
	}

	public CompositeRequest() {
        this.AssignStatus();
    }

	public override bool Execute() {
		if (!base.Execute()) {
			return false;
		}

		if (this.isCancelled) {
			return true;
		}

		this.LogStatus();
		ItemListRequest bucketList = new ItemListRequest(0);
		bucketList.ClientConfig = ClientConfig;
		if (AccountController.d(bucketList)) {
			this.chg.AddRange(bucketList.Items);
		} else {
			this.ErrorCode = bucketList.ErrorCode;
			this.ErrorMessage = bucketList.ErrorMessage;
			if ("Error" == this.ErrorCode || "InvalidURI" == this.ErrorCode) {
				this.Stop();
			}

			return false;
		}

		ItemListRequest objectList = new ItemListRequest(1);
		objectList.ClientConfig = ClientConfig;
		if (AccountController.d(objectList)) {
			this.chg.AddRange(objectList.Items);
		} else {
			this.ErrorCode = objectList.ErrorCode;
			this.ErrorMessage = objectList.ErrorMessage;
			if ("Error" == this.ErrorCode || "InvalidURI" == this.ErrorCode) {
				this.Stop();
			}

			return false;
		}

		this.SetStatusAndLogInfo(string.Format("Permissions are fetched: {0}", bucketList.Items.Length, objectList.Items.Length));
		return true;
	}

	public override void Finally() {
		// These are the same two codes that stop Execute; a run that ended with either is set to
		// state 7 before base.Finally runs.
		if ("Error" == this.ErrorCode || "InvalidURI" == this.ErrorCode) {
			base.State = 7;
		}

		base.Finally();
	}
}
