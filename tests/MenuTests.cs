/*
 * Tests for the launch, main-menu and prize scenes, run through the Harness helpers. Each test
 * calls Begin with a scene index and optional preference pairs, then clicks, presses or waits, and
 * checks the loaded level, the stored PlayerPrefs values and the text Driver.Show reports. Printed
 * captures console output so that opened URLs and analytics lines can be matched. NewPlayer
 * registers a fresh account whose session the launch test feeds back in, and ProfileTests calls it
 * too. Server trouble is simulated with ServerDown and, in one case, with a listener on the proxy
 * port that accepts connections but never reads from them or replies.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using static Harness;

public class MenuTests {

    // What the program prints (opened links, analytics hits) while act runs and until it holds text.
    internal static string Printed(Action act, string text) {
        TextWriter was = Console.Out;
        StringWriter sw = new StringWriter();
        // The writer is synchronized because output may arrive from other threads while Until
        // polls; the reader below locks the same wrapper w, so a ToString never runs in the middle
        // of a write.
        TextWriter w = TextWriter.Synchronized(sw);
        Func<string> printed = () => { lock (w) return sw.ToString(); };
        Console.SetOut(w);
        try {
            // The whole capture is returned, not just the awaited text, so a caller can wait for a
            // short marker and then assert on a longer line, as the Sito click does.
            act();
            Until(() => printed().Contains(text));
            return printed();
        } finally {
            // Restored in finally, so a failing act or wait does not leave later tests printing
            // into this buffer.
            Console.SetOut(was);
        }
    }

    // A registered player's stored login: email, password, session.
    public static string[] NewPlayer() {
        // A new GUID makes each email unique, so every call registers an account that does not
        // exist yet.
        string email = Guid.NewGuid().ToString("N") + "@example.com";
        Register(email, "segreta");
        // The session is read from PlayerPrefs right after Register; callers pass p[2] back to
        // Begin as the stored session.
        return new[] { email, "segreta", PlayerPrefs.GetString("session") };
    }

    [Fact]
    public void LaunchGoesToTheMenuWithoutSessionAndShowsThePrizeWithOne() {
        // With no session stored, the launch is expected to end on scene 2 and leave puntiGenerale
        // at zero.
        Begin(0);
        Until(() => Application.loadedLevel == 2);
        Assert.Equal(0, PlayerPrefs.GetInt("puntiGenerale"));
        string[] p = NewPlayer();
        // With the session stored, the launch stays on scene 1 and shows the prize: a texture plus
        // the Salta and Scarica App buttons.
        Begin(0, ("session", p[2]));
        Until(() => Driver.Show().Contains("button: Salta"));
        Assert.Equal(1, Application.loadedLevel);
        Assert.Contains("texture:", Driver.Show());
        // The Scarica App press is checked only through the OpenURL line it prints.
        Printed(() => Driver.Press("Scarica App"), "OpenURL: http://www.jalvonex.it/premio/");
        Driver.Press("Salta");
        Until(() => Application.loadedLevel == 2);
        // A prize server slow to answer: the prize screen waits for it, the frames go on.
        ServerDown();
        // Assumes HTTP_PROXY holds a URI with a port. Nothing accepts or answers on this listener,
        // so the prize request stays pending for as long as it runs.
        TcpListener lento = new TcpListener(IPAddress.Loopback, new Uri(Environment.GetEnvironmentVariable("HTTP_PROXY")).Port);
        lento.Start();
        Begin(1, ("session", p[2]));
        // After a full second the launch must still be on scene 1. Once the listener stops, the
        // request ends and the launch moves on to scene 2.
        Driver.Wait(1f);
        Assert.Equal(1, Application.loadedLevel);
        lento.Stop();
        Until(() => Application.loadedLevel == 2);
    }

    [Fact]
    public void TheMenuLogsInWithStoredCredentialsElseCountsLaunchesAndAsksToRegisterAfterFive() {
        string[] p = NewPlayer();
        // Stored email and password are expected to log in again and store the same session the
        // registration produced.
        Begin(2, ("email", p[0]), ("password", p[1]));
        Assert.Equal(p[2], PlayerPrefs.GetString("session"));
        // Without credentials each launch raises numeroAvvio: 4 becomes 5, and the menu is still
        // scene 2 half a second later.
        Begin(2, ("numeroAvvio", 4));
        Assert.Equal(5, PlayerPrefs.GetInt("numeroAvvio"));
        Driver.Wait(0.5f);
        Assert.Equal(2, Application.loadedLevel);
        // Starting from 5, the launch goes to scene 6 instead.
        Begin(2, ("numeroAvvio", 5));
        Until(() => Application.loadedLevel == 6);
        // An answer lacking one of the user's numbers gives no user.
        foreach (string numero in new[] { "id", "punti", "ultimo_accesso", "ultimo_premio" })
            Assert.Null(Utente.decode(Boomlagoon.JSON.JSONObject.Parse("{'id':1,'email':'a@example.com','password':'x','punti':0,'ultimo_accesso':0,'ultimo_premio':0}".Replace("'" + numero + "'", "'no'").Replace('\'', '"'))));
    }

    [Fact]
    public void EachMenuButtonOpensItsSceneOrPopupOrLinkAndBackReturns() {
        // Each pair links a menu object to the scene index its click must load; Begin returns to
        // the menu before each click.
        foreach ((string button, int scena) in new[] { ("Gioca", 3), ("Classifica", 4), ("TrofeiStelle", 5), ("Registrati", 6) }) {
            Begin(2);
            Click(button);
            Until(() => Application.loadedLevel == scena);
        }
        // The loop's last click was Registrati, after which RegChiamata is expected to be 1.
        Assert.Equal(1, PlayerPrefs.GetInt("RegChiamata"));
        // Indietro is clicked on the registration scene that the loop left loaded.
        Click("Indietro");
        Until(() => Application.loadedLevel == 2);
        Click("Ixvanor");
        Driver.Wait(1f);
        Assert.True(Find("popupLogin").activeSelf);
        Click("IndietroLogin");
        Driver.Wait(1f);
        // Find returning null means popupLogin is inactive or gone after IndietroLogin.
        Assert.Null(Find("popupLogin"));
        // Ixvanor followed by the popup's Accedi is expected to reach scene 6.
        Click("Ixvanor", "Accedi");
        Until(() => Application.loadedLevel == 6);
        Begin(2);
        // Printed waits only for the OpenURL marker; Contains then pins the site address in the
        // full capture.
        Assert.Contains("OpenURL: http://www.jalvonex.it/", Printed(() => Click("Sito"), "OpenURL"));
        Click("Chiudi");
        Assert.True(Driver.QuitRequested);
    }

    [Fact]
    public void MusicPlaysAndTheAudioAndOptionButtonsSwitchAndAreKeptForTheNextLaunch() {
        Begin(2);
        Assert.True(Find("musica").GetComponent<AudioSource>().isPlaying);
        // With default preferences, both the music and the click source start at full volume.
        Assert.Equal(new[] { 1f, 1f }, new[] { Find("musica").GetComponent<AudioSource>().volume, Find("click").GetComponent<AudioSource>().volume });
        Assert.Contains("Musica/logo: MusicaOn", Driver.Show());
        Assert.Contains("Effetti/logo: EffettiOn", Driver.Show());
        Click("Musica", "Effetti", "Inserimento");
        Assert.Equal(new[] { 0, 0, 0 }, new[] { PlayerPrefs.GetInt("Musica"), PlayerPrefs.GetInt("Effetti"), PlayerPrefs.GetInt("richiediInserimento") });
        // The preferences file path is kept across Driver.Reset and set back, so the reloaded
        // scene reads the values just written, as a next launch would.
        string prefs = PlayerPrefs.FilePath;
        Driver.Reset();
        PlayerPrefs.FilePath = prefs;
        // Scene 2 is loaded directly, with a single frame, so no extra preference pairs are
        // layered over the restored ones.
        Driver.Load(2);
        Driver.Frame();
        string show = Driver.Show();
        foreach (string riga in new[] { "Musica/logo: MusicaOff", "Musica/luce: luceRossa", "Effetti/logo: EffettiOff", "Inserimento: inserimentoChiedi" })
            Assert.Contains(riga, show);
        Assert.Equal(0f, Find("musica").GetComponent<AudioSource>().volume);
        Assert.Equal(0f, Find("click").GetComponent<AudioSource>().volume);
        // With both off, both sources sit at zero. A single Musica click brings the music back to
        // 1 and its On logo.
        Click("Musica");
        Assert.Equal(1f, Find("musica").GetComponent<AudioSource>().volume);
        Assert.Contains("Musica/logo: MusicaOn", Driver.Show());
    }

    [Fact]
    public void TheMenuStarFollowsGamesAndWinsAndAPopupTellsAChangeUntilClicked() {
        // 15 wins out of 20 games is 75%, above the 65% that Stella.NumeroStella needs for star 3,
        // so the menu star turns gold and stella is stored as 3.
        Begin(2, ("email", "a@example.com"), ("giocate", 20), ("vinte", 15));
        Driver.Wait(0.5f);
        string show = Driver.Show();
        Assert.Contains("StellaMenu: stellaOro", show);
        Assert.Contains("PopupAvanzamento(Clone)/stella: stellaOro", show);
        Assert.Contains("PopupAvanzamento(Clone)/messaggio: avanzamento", show);
        Assert.Equal(3, PlayerPrefs.GetInt("stella"));
        // Clicking the progress popup removes it, so Find no longer sees it.
        Click("PopupAvanzamento(Clone)");
        Assert.Null(Find("PopupAvanzamento(Clone)"));
    }

    [Fact]
    public void OpeningTheLeaderboardSendsItsAnalyticsEvent() {
        Begin(2);
        // No assertion follows: the test passes once Printed sees the analytics line with these
        // fields.
        Printed(() => Click("Classifica"), "analytics: page=Burraco category=Azioni action=Classifica label=Vedi");
    }
}
