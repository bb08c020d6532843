using System;
using System.IO;
using s3browser_win32;
using Xunit;

public class UploadToolTests
{
    private static int RunPut(params string[] args)
    {
        return ConsoleTool.Run("Put", "Program", "the upload tool", args);
    }

    [Fact]
    public void FewerThanThreeArgumentsPrintUsageAndExit31()
    {
        Assert.Equal(31, RunPut("account", "file"));
    }

    [Fact]
    public void TheOverwritePromptEndsAtTheEndOfInput()
    {
        // FileFilter2.Resolving asks about a target that exists; once input has ended, the upload goes on as by default.
        Assert.Equal(0, ConsoleTool.PromptAtEndOfInput("Put", "Program", "ResolvePath"));
    }

    [Fact]
    public void UploadsMatchingFilesOfASavedAccountAndListsTheFailures()
    {
        TestAccounts.SaveWithClosedEndpoint("upload-test", "secret password");

        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
        File.WriteAllText(Path.Combine(folder, "b.txt"), "b");
        File.WriteAllText(Path.Combine(folder, "c.log"), "c");

        // The endpoint refuses every connection: each upload ends in its own error path, is listed, and the tool exits 31.
        Assert.Equal(31, RunPut("upload-test:secret password", Path.Combine(folder, "*.txt"), "bucket/path"));
        // A mask that matches no file gives the tool's own message and nothing fails.
        Assert.Equal(0, RunPut("upload-test:secret password", Path.Combine(folder, "*.none"), "bucket/path"));
    }
}
