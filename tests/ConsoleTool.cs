using System;
using System.Reflection;
using System.Threading.Tasks;
using Xunit;

/// <summary>Runs a console tool's Main in this process and returns its exit code.</summary>
internal static class ConsoleTool
{
    public static int Run(string assembly, string type, string name, string[] args)
    {
        MethodInfo main = Assembly.Load(assembly).GetType(type).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        Task<int> run = Task.Run(() => (int)main.Invoke(null, new object[] { args }));
        Assert.True(run.Wait(TimeSpan.FromMinutes(3)), name + " did not end");
        return run.Result;
    }
}
