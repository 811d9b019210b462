using System.Collections.Generic;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host from a fresh world and no saved PlayerPrefs, and drives it
/// with the host's own commands.</summary>
public abstract class GameTest
{
    protected readonly List<string> Log = new List<string>();

    protected GameTest()
    {
        File.Delete(PlayerPrefs.FilePath);
        World.Output = Log.Add;
        Host.Boot();
    }

    protected void Run(params string[] commands)
    {
        foreach (var c in commands) Host.Execute(c);
    }

    /// <summary>A second start of the program, keeping what PlayerPrefs saved.</summary>
    protected void Restart() => Host.Boot();

    protected GameObject Obj(string name) => Host.Find(name);
    protected T Get<T>(string name) => Host.Find(name).GetComponent<T>();

    /// <summary>The tags of the mobile spawner's balls, in their order.</summary>
    protected string[] Row() => Obj("SpawnerMobile").transform.Cast<Transform>().Where(t => t.name.StartsWith("Ball_"))
        .Select(t => t.gameObject.tag).ToArray();
}
