using System;
using System.IO;
using s3browser_win32;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

public class DownloadToolTests
{
    private static int RunGet(params string[] args)
    {
        MethodInfo main = Assembly.Load("Get").GetType("Launcher").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        Task<int> run = Task.Run(() => (int)main.Invoke(null, new object[] { args }));
        Assert.True(run.Wait(TimeSpan.FromMinutes(3)), "the download tool did not end");
        return run.Result;
    }

    [Fact]
    public void FewerThanThreeArgumentsPrintTheVersionAndExit31()
    {
        Assert.Equal(31, RunGet("account", "bucket"));
    }

    [Fact]
    public void ListsAFolderOfASavedAccountAndExits31WhenTheListingFails()
    {
        TestAccounts.SaveWithClosedEndpoint("download-test", "secret password");

        // A path ending in the delimiter goes through the listing task; it ends in its own error
        // path, so nothing matches and the tool exits 31.
        string folder = "bucket" + ApiContext.ApiSuffix + "path" + ApiContext.ApiSuffix;
        Assert.Equal(31, RunGet("download-test:secret password", folder, Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())));
    }
}
