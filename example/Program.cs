using System;
using UnityEngine;

/// <summary>
/// The host's part: registers a builder for each scene, as the engine's build settings list them,
/// and starts scene 0 with the driver reading typed commands.
/// </summary>
public static class Program {

    public static void RegisterScenes() {
        Driver.RegisterScene(0, "SplashScreen", MenuScenes.Splash);
        Driver.RegisterScene(1, "PremiGenerale", MenuScenes.Premio);
        Driver.RegisterScene(2, "mainMenu", MenuScenes.MainMenu);
        Driver.RegisterScene(3, "Game", GameScene.Build);
        Driver.RegisterScene(4, "Classifica", ProfileScenes.Classifica);
        Driver.RegisterScene(5, "MenuTrofeiStelle", ProfileScenes.TrofeiStelle);
        Driver.RegisterScene(6, "Registrazione", ProfileScenes.Registrazione);
    }

    public static void Main(string[] args) {
        for (int i = 0; i + 1 < args.Length; i += 2) {
            if (args[i] == "--server") Game.Connessione.indirizzo = args[i + 1];
            else if (args[i] == "--port") Game.Connessione.porta = int.Parse(args[i + 1]);
            else if (args[i] == "--prefs") PlayerPrefs.FilePath = args[i + 1];
        }
        RegisterScenes();
        Driver.Load(0);
        Driver.Run(Console.In, Console.Out);
    }
}
