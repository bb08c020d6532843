using System;
using System.IO;
using s3browser_win32;
using Xunit;

public class DownloadToolTests
{
    private static int RunGet(params string[] args)
    {
        return ConsoleTool.Run("Get", "Launcher", "the download tool", args);
    }

    [Fact]
    public void FewerThanThreeArgumentsPrintTheVersionAndExit31()
    {
        Assert.Equal(31, RunGet("account", "bucket"));
    }

    [Fact]
    public void TheRetryPromptEndsAtTheEndOfInput()
    {
        // FileFilter2.Resolving asks about a target that exists; once input has ended, the download goes on as by default.
        Assert.Equal(0, ConsoleTool.PromptAtEndOfInput("Get", "Launcher", "PromptRetry"));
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
