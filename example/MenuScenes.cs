/*
 * Builds the splash, prize and main menu scenes in code, each starting from Scene.MainCamera. The
 * main menu sets up the music object, the star with its advancement popup template, the grid of
 * menu buttons under one container, and a hidden login popup. The share and login popups are built
 * inactive and handed to the buttons that open them, and Message and Sprites are also used by the
 * other scene builders.
 */
using UnityEngine;

/// <summary>
/// The splash, prize and main menu scenes.
/// </summary>
public static class MenuScenes {

    public static void Splash() {
        Scene.MainCamera();
        Scene.Obj("SplashScreen").AddComponent<SplashScreen>();
    }

    public static void Premio() {
        Scene.MainCamera();
        Scene.Obj("PremiGenerale").AddComponent<PremiGenerale>();
    }

    public static void MainMenu() {
        Scene.MainCamera();
        GameObject musica = Scene.Obj("musica");
        musica.tag = "MusicaMenu";
        musica.AddComponent<AudioSource>();
        musica.AddComponent<CameraMenu>();

        // The menu star keeps only the popup template; stelle lists the unknown, bronze, silver
        // and gold star sprites in that order, and sfondi the advancement and relegation
        // backgrounds.
        StellaMenu stella = Scene.Clickable("StellaMenu", null, "stellaSconosciuto", 6f, 3.5f).AddComponent<StellaMenu>();
        GameObject popup = Scene.Clickable("PopupAvanzamento", null, "popupAvanzamento", 0f, 0f, -5f);
        popup.transform.localScale = new Vector3(8f, 6f, 1f);
        Scene.Sprite("messaggio", popup.transform, "avanzamento");
        Scene.Sprite("stella", popup.transform, "stellaSconosciuto");
        PopupAvanzamento avanzamento = popup.AddComponent<PopupAvanzamento>();
        avanzamento.stelle = Sprites("stellaSconosciuto", "stellaBronzo", "stellaArgento", "stellaOro");
        avanzamento.sfondi = Sprites("avanzamento", "retrocessione");
        stella.popup = Driver.Prefab(popup).GetComponent<PopupAvanzamento>();

        // The buttons' container stands where PulsanteIndietroLogin puts it back.
        Transform pulsanti = Scene.Obj("pulsanti", null, 0f, -11.89271f).transform;
        // numeroScena matches the numbers Program registers: 3 the match, 4 the leaderboard, 5
        // trophies and stars, 6 registration.
        Scene.Button<PulsanteMenu>("Gioca", pulsanti, -4.5f, 13.89f).numeroScena = 3;
        pulsanteMenuDisattivabile classifica = Scene.Button<pulsanteMenuDisattivabile>("Classifica", pulsanti, -1.5f, 13.89f);
        classifica.numeroScena = 4;
        classifica.pulsante = classifica.GetComponent<SpriteRenderer>();
        Scene.Button<PulsanteMenu>("TrofeiStelle", pulsanti, 1.5f, 13.89f).numeroScena = 5;
        Scene.Button<PulsanteRegistrazione>("Registrati", pulsanti, 4.5f, 13.89f).numeroScena = 6;
        AudioButton("Musica", pulsanti, -4.5f);
        AudioButton("Effetti", pulsanti, -1.5f);
        PulsanteOpzioni opzioni = Scene.Clickable("Inserimento", pulsanti, "inserimentoSempre", 1.5f, 10.89f).AddComponent<PulsanteOpzioni>();
        // The options button stores its choice under the key richiediInserimento and has one
        // sprite for each of its two states.
        opzioni.playerPrefKey = "richiediInserimento";
        opzioni.sprites = new string[] { "inserimentoChiedi", "inserimentoSempre" };
        Scene.Button<pulsanteUrl>("Sito", pulsanti, 4.5f, 10.89f).url = "http://www.jalvonex.it/";
        Scene.Button<PulsanteChiusura>("Chiudi", pulsanti, 7.5f, 15.89f);

        PulsanteCondividiApp condividi = Scene.Button<PulsanteCondividiApp>("CondividiApp", pulsanti, -7.5f, 10.89f);
        condividi.condividiOk = Message("condivisoOk");
        condividi.condividiNo = Message("condivisoNo");

        // The login popup is scaled after its buttons exist so they shrink with it; both
        // IndietroLogin and Ixvanor hold the same pair of button container and popup.
        GameObject popupLogin = Scene.Sprite("popupLogin", null, "popupLogin", 0f, 0f, -2f).gameObject;
        PulsanteIndietroLogin indietro = Scene.Button<PulsanteIndietroLogin>("IndietroLogin", popupLogin.transform, -2f, -2f);
        indietro.pulsanti = pulsanti.gameObject;
        indietro.popup = popupLogin;
        Scene.Button<PulsanteRegistrazione>("Accedi", popupLogin.transform, 2f, -2f).numeroScena = 6;
        popupLogin.transform.localScale = new Vector3(0.01369095f, 0.01369095f, 0.01369095f);
        popupLogin.SetActive(false);
        PulsanteIxvanor ixvanor = Scene.Button<PulsanteIxvanor>("Ixvanor", pulsanti, 7.5f, 10.89f);
        ixvanor.pulsanti = pulsanti.gameObject;
        ixvanor.popup = popupLogin;
    }

    /// <summary>
    /// The preference name also names the sprites: "Musica" gives the button sprite Musica and the
    /// images MusicaOn and MusicaOff; the logo starts on its On image and the light on green.
    /// </summary>
    static void AudioButton(string pref, Transform parent, float x) {
        PulsanteAudioMenu audio = Scene.Button<PulsanteAudioMenu>(pref, parent, x, 10.89f);
        audio.NomePlayerPref = pref;
        audio.ImmagineOn = Resources.Load<Sprite>(pref + "On");
        audio.ImmagineOff = Resources.Load<Sprite>(pref + "Off");
        audio.LuceVerde = Resources.Load<Sprite>("luceVerde");
        audio.LuceRossa = Resources.Load<Sprite>("luceRossa");
        audio.Logo = Scene.Sprite("logo", audio.transform, pref + "On");
        audio.Luce = Scene.Sprite("luce", audio.transform, "luceVerde", 0.4f, 0.4f);
    }

    /// <summary>A share message: hidden until the share answers, a click hides it again.</summary>
    public static GameObject Message(string name, Transform parent = null) {
        // With no parent, z -1 is a world position; with a parent it is local to it.
        GameObject mex = Scene.Clickable(name, parent, name, 0f, 0f, -1f);
        mex.transform.localScale = new Vector3(6f, 3f, 1f);
        mex.AddComponent<MexCondividi>();
        mex.SetActive(false);
        return mex;
    }

    public static Sprite[] Sprites(params string[] names) {
        Sprite[] sprites = new Sprite[names.Length];
        // The result keeps the order of the names; a name with no resource leaves null in its
        // slot.
        for (int i = 0; i < names.Length; i++) sprites[i] = Resources.Load<Sprite>(names[i]);
        return sprites;
    }
}
