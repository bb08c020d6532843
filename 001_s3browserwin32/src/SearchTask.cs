/*
 * Fetches the kind 0 list and then the kind 1 list, each through WorkerPool.ProcessWithRetry using
 * this task's ClientConfig, and joins their items into Results with kind 0 first. If either fetch
 * fails, its error code and message are copied here and Do returns false. For two specific error
 * codes the task also calls Stop, and Finally sets State to 7.
 */
using System.Collections.Generic;

public class SearchTask : AsyncOperation
{
	public CacheItem2[] Results
	{
		get
		{
			return resultList.ToArray();
		}
	}

	protected override void AssignStatus()
	{
		Status = StringTable.a(122732);
	}

	private List<CacheItem2> resultList = new List<CacheItem2>();

	public SearchTask()
	{
		AssignStatus();
	}

	public override bool Do()
	{
		if (!base.Do())
		{
			return false;
		}
		if (isCancelled)
		{
			return true;
		}
		LogStatus();
		ListFetchTask2 firstList = new ListFetchTask2(0);
		// Each sub-task signs its own requests, so it needs this task's keys before it is
		// processed.
		firstList.ClientConfig = ClientConfig;
		if (!WorkerPool.ProcessWithRetry(firstList))
		{
			ErrorCode = firstList.ErrorCode;
			ErrorMessage = firstList.ErrorMessage;
			if (StringTable.a(54862) == ErrorCode || StringTable.a(62244) == ErrorCode)
			{
				Stop();
			}
			return false;
		}
		resultList.AddRange(firstList.Items);
		ListFetchTask2 secondList = new ListFetchTask2(1);
		secondList.ClientConfig = ClientConfig;
		if (!WorkerPool.ProcessWithRetry(secondList))
		{
			ErrorCode = secondList.ErrorCode;
			ErrorMessage = secondList.ErrorMessage;
			if (StringTable.a(54862) == ErrorCode || StringTable.a(62244) == ErrorCode)
			{
				Stop();
			}
			return false;
		}
		// The second fetch runs only after the first succeeds, so a failure leaves Results holding
		// at most the kind 0 items.
		resultList.AddRange(secondList.Items);
		SetStatusAndLogInfo(string.Format(StringTable.a(122766), firstList.Items.Length, secondList.Items.Length));
		return true;
	}

	public override void Finally()
	{
		if (StringTable.a(54862) == ErrorCode || StringTable.a(62244) == ErrorCode)
		{
			// State is set before base.Finally runs, so the base sees the special state.
			State = 7;
		}
		base.Finally();
	}
}
