using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the host on a player's lines in a save folder of its own, reading what the screen printed.</summary>
public abstract class HostTest : IDisposable
{
    static readonly TextWriter console = Console.Out, consoleErrors = Console.Error;
    readonly StringWriter screen = new StringWriter(), errors = new StringWriter();

    protected HostTest()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Console.SetOut(screen);
        Console.SetError(errors);
    }

    /// <summary>Starts the program afresh and plays the lines; gives what the screen printed.</summary>
    protected string Start(params string[] lines)
    {
        int from = screen.GetStringBuilder().Length;
        Program.Start();
        Play(lines);
        return screen.ToString().Substring(from);
    }

    /// <summary>Plays the lines in the running program; fails on any error it reports.</summary>
    protected string Play(params string[] lines)
    {
        int from = screen.GetStringBuilder().Length;
        Program.Play(new StringReader(string.Join("\n", lines) + "\n"));
        Assert.Equal("", errors.ToString());
        return screen.ToString().Substring(from);
    }

    protected static T Find<T>() where T : Component { return (T)Engine.FindComponent(typeof(T)); }

    protected static PlayerData Data { get { return PlayerData.persistentData; } }

    public void Dispose()
    {
        Console.SetOut(console);
        Console.SetError(consoleErrors);
    }
}
