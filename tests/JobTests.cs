using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of shared/JOBS.md, started through the player's scenes and commands.</summary>
public class JobTests
{
    readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        Console.SetOut(log);
        Scenes.Register();
        Scenes.debug = false;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Engine.quit = false;
        Intro(false);
    }

    /// <summary>The intro scroll's static, true as at a run's start.</summary>
    static void Intro(bool firstStart)
        => typeof(ChangeSlider).GetField("first_start", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, firstStart);

    static void Run(params string[] lines) => Array.ForEach(lines, Player.Run);

    static Transform Get(string name) => GameObject.Find(name)?.transform;

    [Fact]
    public void Click_puts_a_copy_on_and_takes_it_off()
    {
        Run("load \"Dress Up\"", "click hair-1", "frames 60");
        var copy = Get("hair-1(Clone)");
        Assert.Equal("hair", copy.parent.name);
        Assert.Equal(new Vector3(300, 150, 17), copy.localPosition);
        Assert.Equal(-10f, Get("hair-1").position.z);

        Run("click \"hair-1(Clone)\"", "frames 60");
        Assert.Null(Get("hair-1(Clone)"));
        Assert.Equal(0f, Get("hair-1").localPosition.z);
    }
}
