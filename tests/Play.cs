using System.Linq;
using Player;
using UnityEngine;
using Xunit;

/// <summary>A fresh scene through the player, with helpers to run commands and read what came out.</summary>
public class Play
{
    public readonly Session Session;

    public Play(bool tools = false)
    {
        Session = new Session(tools);
    }

    /// <summary>Runs the commands, one a line; returns what they printed.</summary>
    public string[] Run(params string[] commands)
    {
        int from = Session.Output.Count;
        foreach (var c in commands) Session.Run(c);
        return Session.Output.Skip(from).ToArray();
    }

    public string Screens => Session.ActiveScreens();
    public GameObject Find(string path) => Session.Find(path);
    public T Get<T>(string path) where T : Component => Find(path).GetComponent<T>();
    public string Text(string path) => Get<tk2dTextMesh>(path).text;
}
