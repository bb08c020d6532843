using s3browser_win32;
using Xunit;

public class TaskTests
{
    /// <summary>The bucket tags dialog (ItemListDialog) saves the list through this task; it fails (its URL comes from hidden
    /// strings, the endpoint refuses) and ends in state 6 with an error, without recursing.</summary>
    [Fact]
    public void TheBucketTagSaveRequestEndsThroughItsErrorPathWhenTheEndpointRefuses()
    {
        PairList pairs = new PairList();
        pairs.AddPair(new Pair("name", "value"));
        AsyncOperation task = new PairListUploadTask("bucket", pairs);
        task.ClientConfig = TestAccounts.WithClosedEndpoint();
        Assert.False(WorkerPool.ProcessWithRetry(task));
        Assert.Equal(6, task.State);
        Assert.False(string.IsNullOrEmpty(task.ErrorMessage));
    }

    /// <summary>Buckets>2 deletes a bucket through this task; when reading the bucket's versioning fails on an account that
    /// supports versioning, the task fails with that read's error, not a NullReferenceException.</summary>
    [Fact]
    public void DeletingABucketWhoseVersioningCannotBeReadFailsWithTheReadsError()
    {
        AccountManager.SelectedAccount = StorageProvider.Create(StorageType.AmazonS3);
        AsyncOperation task = new VersionTask("bucket");
        task.ClientConfig = TestAccounts.WithClosedEndpoint();
        Assert.False(WorkerPool.ProcessWithRetry(task));
        Assert.Equal(6, task.State);
        Assert.Equal(typeof(System.Exception).ToString(), task.ErrorCode);
    }

    /// <summary>A request refused at every attempt, as a network failure reaches the retry loop that runs every task (the
    /// program's own requests fail earlier here, their URLs being made of hidden strings).</summary>
    private sealed class RefusedRequest : AsyncOperation
    {
        protected override void AssignStatus() => Status = "refused request";
        public override bool Do() { base.Do(); throw new System.Net.WebException("refused", System.Net.WebExceptionStatus.ConnectFailure); }
    }

    [Fact]
    public void ARetryableFailureIsMarkedInTheStatusByTheLastAttempt()
    {
        AsyncOperation task = new RefusedRequest { MaxRetryCount = 1, ClientConfig = TestAccounts.WithClosedEndpoint() };
        Assert.False(WorkerPool.ProcessWithRetry(task));
        Assert.Equal("[refused request] " + typeof(System.Net.WebException), task.Status);
    }
}
