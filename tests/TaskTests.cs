using System.Net;
using System.Net.Sockets;
using s3browser_win32;
using Xunit;

public class TaskTests
{
    /// <summary>The bucket tags dialog (ItemListDialog) loads, saves and deletes the list through these three tasks; each
    /// fails (its URL comes from hidden strings, the endpoint refuses) and ends in state 6 with an error, without recursing.</summary>
    [Fact]
    public void TheBucketTagRequestsEndThroughTheirErrorPathWhenTheEndpointRefuses()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        StorageProvider account = StorageProvider.Create(StorageType.S3Compatible);
        account.AccessKey = "AKIDEXAMPLE";
        account.SecretKey = "secret-key";
        account.ApiEndpoint = "127.0.0.1:" + port;

        PairList pairs = new PairList();
        pairs.AddPair(new Pair("name", "value"));
        foreach (AsyncOperation task in new AsyncOperation[] { new PairListFetchTask("bucket"), new PairListUploadTask("bucket", pairs), new HeartbeatTask("bucket") })
        {
            task.ClientConfig = account;
            Assert.False(WorkerPool.ProcessWithRetry(task));
            Assert.Equal(6, task.State);
            Assert.False(string.IsNullOrEmpty(task.ErrorMessage));
        }
    }
}
