using s3browser_win32;
using Xunit;

public class TaskTests
{
    /// <summary>The bucket tags dialog (ItemListDialog) saves the list through this task; it fails (its URL comes from hidden
    /// strings, the endpoint refuses) and ends in state 6 with an error, without recursing.</summary>
    [Fact]
    public void TheBucketTagSaveRequestEndsThroughItsErrorPathWhenTheEndpointRefuses()
    {
        StorageProvider account = StorageProvider.Create(StorageType.S3Compatible);
        account.AccessKey = "AKIDEXAMPLE";
        account.SecretKey = "secret-key";
        account.ApiEndpoint = "127.0.0.1:" + TestAccounts.ClosedPort();

        PairList pairs = new PairList();
        pairs.AddPair(new Pair("name", "value"));
        AsyncOperation task = new PairListUploadTask("bucket", pairs);
        task.ClientConfig = account;
        Assert.False(WorkerPool.ProcessWithRetry(task));
        Assert.Equal(6, task.State);
        Assert.False(string.IsNullOrEmpty(task.ErrorMessage));
    }
}
