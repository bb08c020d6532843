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

    /// <summary>Calls a console tool's prompt for a target that already exists, with no input left, and returns its answer.</summary>
    public static int PromptAtEndOfInput(string assembly, string type, string prompt)
    {
        MethodInfo method = Assembly.Load(assembly).GetType(type).GetMethod(prompt, BindingFlags.NonPublic | BindingFlags.Static);
        System.IO.TextReader input = Console.In;
        Console.SetIn(new System.IO.StringReader(""));
        try
        {
            Task<int> run = Task.Run(() => (int)method.Invoke(null, new object[] { "bucket/a.txt" }));
            Assert.True(run.Wait(TimeSpan.FromSeconds(30)), "the prompt did not end at the end of input");
            return run.Result;
        }
        finally
        {
            Console.SetIn(input);
        }
    }
}
