using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the README's start command does: the example's scenes, the engine's driver,
/// the server stand-in on free loopback ports (seed 5: the player sits at seat 1 with four threes
/// and a run 7-8-9 of Quadri), and stored preferences in a file of each test's own.
/// </summary>
public static class Harness {
    static Server.Host host;
    static int tcp, http;
    static bool down;
    static int seed;

    public static void Begin(int scene, params (string key, object value)[] prefs) {
        Begin(scene, 5, prefs);
    }

    /// <summary>The seed gives the server stand-in's deal; a test with another seed restarts it.</summary>
    public static void Begin(int scene, int deal, params (string key, object value)[] prefs) {
        if (host != null && seed != deal) {
            host.Stop();
            host = null;
        }
        if (host == null && !down) {
            seed = deal;
            host = Server.Start(tcp, http, 20, seed);
            tcp = host.TcpPort;
            http = host.HttpPort;
            Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + http);
            Game.Connessione.indirizzo = "127.0.0.1";
            Game.Connessione.porta = tcp;
            Program.RegisterScenes();
        }
        down = false;
        Driver.Reset();
        PlayerPrefs.FilePath = Path.GetTempFileName();
        foreach ((string key, object value) in prefs) {
            if (value is int) PlayerPrefs.SetInt(key, (int)value);
            else PlayerPrefs.SetString(key, (string)value);
        }
        Driver.Load(scene);
        Driver.Frame();
    }

    /// <summary>Stops the server stand-in: the next Begin runs without it, the one after starts it again.</summary>
    public static void ServerDown() {
        host.Stop();
        host = null;
        down = true;
    }

    public static void Until(Func<bool> condition, float seconds = 60f) {
        Assert.True(Driver.Until(condition, seconds), "timed out");
    }

    public static void Click(params string[] objects) {
        foreach (string o in objects) Driver.Click(o);
    }

    public static GameObject Find(string name) {
        return GameObject.Find(name);
    }

    public static Game Match { get { return Camera.main.GetComponent<Game>(); } }

    public static GiocatoreAttivo Hand { get { return (GiocatoreAttivo) Match.squadre[0].giocatori[0]; } }

    /// <summary>Starts a match past the explanations and waits for the player's turn with eleven cards.</summary>
    public static void MyTurn(int deal = 5) {
        Begin(3, deal);
        Click("Spiegazione1", "Spiegazione2");
        Until(() => Match.turnoGiocatore && Hand.NumeroCarte() == 11 && Dealt());
    }

    /// <summary>Every card of the hand has landed.</summary>
    public static bool Dealt() {
        foreach (Carta c in Hand.GetComponentsInChildren<Carta>(true))
            if (c.animazione != null || !c.gameObject.activeSelf) return false;
        return true;
    }

    /// <summary>Registers a player through the game's own registration.</summary>
    public static void Register(string email, string password) {
        Begin(6);
        bool done = false;
        SocialPlugin.vaiRegistrazione("Bianchi", "1990", "1", "1", email, "Anna", password, () => done = true, () => done = true, UnityEngine.Object.FindObjectsOfType<MenuRegistrazione>()[0]);
        Until(() => done);
    }
}
