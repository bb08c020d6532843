using System.Net;
using System.Net.Sockets;
using s3browser_win32;

/// <summary>A closed port on this machine, and an S3-compatible account whose endpoint is one, saved or not through the program's own account code.</summary>
internal static class TestAccounts
{
    public static int ClosedPort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public static StorageProvider WithClosedEndpoint(string masterKey = null)
    {
        StorageProvider account = StorageProvider.Create(StorageType.S3Compatible);
        if (masterKey != null) account.MasterKey = masterKey;
        account.AccessKey = "AKIDEXAMPLE";
        account.SecretKey = "secret-key";
        account.ApiEndpoint = "127.0.0.1:" + ClosedPort();
        return account;
    }

    public static StorageProvider SaveWithClosedEndpoint(string label, string masterKey = null)
    {
        StorageProvider account = WithClosedEndpoint(masterKey);
        account.Name = account.AccountLabel = label;
        AccountManager.AddAccount(account);
        return account;
    }
}
