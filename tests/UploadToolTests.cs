using System;
using System.Reflection;
using Xunit;

public class UploadToolTests
{
    private static int RunPut(params string[] args)
    {
        MethodInfo main = Assembly.Load("Put").GetType("Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        return (int)main.Invoke(null, new object[] { args });
    }

    [Fact]
    public void FewerThanThreeArgumentsPrintUsageAndExit31()
    {
        Assert.Equal(31, RunPut("account", "file"));
    }
}
