using System;
using System.IO;
using System.Linq;
using Xunit;

// The scene and the console are shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The example's scene, driven by typed commands, with what it prints.</summary>
sealed class Session
{
    readonly StringWriter output = new StringWriter();
    public readonly Scene scene;

    public Session()
    {
        Console.SetOut(output);
        scene = new Scene();
    }

    /// <summary>Runs the commands and returns what was printed since the last call.</summary>
    public string Do(params string[] commands)
    {
        foreach (var command in commands) scene.Run(command);
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    public static int Count(string printed, string line) => printed.Split('\n').Count(l => l == line);
}
