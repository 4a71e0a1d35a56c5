/*
 * Builds the match scene in code: a camera carrying the Game component and its sound sources, the
 * table, the deck, both teams with their four seats, the two pozzetti, the discard pile with its
 * take-or-leave window, the meld and sort buttons, the exit and status panels, the score window
 * template and the explanation overlays. Build wires the objects to Game and to each other by
 * setting their fields, and gives Game one-bit layer masks for the raycasts. Windows, panels and
 * most overlays are built and then deactivated, so the table opens with only its playing objects
 * showing.
 */
using UnityEngine;

/// <summary>
/// The match: table, deck, discard pile, pozzetti, the two teams with their seats, the meld places,
/// the buttons, the panels and the prefabs of the card, the meld and the score window.
/// </summary>
public static class GameScene {

    /// <summary>
    /// Layer numbers for the raycasts: drop zones (discard pile, new meld, meld places) go on 8,
    /// cards on 9 and the table on 10. Build turns each into a mask, for example 1 &lt;&lt; 9 = 512
    /// for cards.
    /// </summary>
    const int Zone = 8;
    const int Carte = 9;
    const int Panno = 10;

    public static void Build() {
        GameObject cam = Scene.MainCamera();
        // A size of 7 makes the view 14 units tall, which the layout below spans, from the
        // player's seat at y -5 to the exit button at y 6.
        cam.GetComponent<Camera>().orthographicSize = 7f;
        // Nine audio sources sit on the camera itself; the click sound is on the separate child
        // that Scene.MainCamera made.
        for (int i = 0; i < 9; i++) cam.AddComponent<AudioSource>();
        Game game = cam.AddComponent<Game>();
        game.skinAllert = Scene.Skin();
        game.rayMask = 1 << Zone;
        game.rayMaskCarta = 1 << Carte;
        game.rayPanno = 1 << Panno;

        // The table sits at z 5, behind everything else, and its collider on layer 10 lets a ray
        // hit it anywhere on its 30 by 16 area; the two borders mark x -11.2 and 11.2.
        GameObject panno = Scene.Obj("Panno", null, 0f, 0f, 5f);
        panno.transform.localScale = new Vector3(30f, 16f, 1f);
        panno.AddComponent<BoxCollider>();
        panno.layer = Panno;
        game.latoSinistro = Scene.Obj("latoSinistro", null, -11.2f, 0f).transform;
        game.latoDestro = Scene.Obj("latoDestro", null, 11.2f, 0f).transform;

        // One card is built and passed to Driver.Prefab; the Carta taken from the result is the
        // template that game, the deck and both pozzetti share through prefabCarta.
        GameObject carta = Scene.Clickable("Carta", null, "TOP", 0f, 0f);
        carta.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
        carta.layer = Carte;
        carta.AddComponent<Carta>();
        game.prefabCarta = Driver.Prefab(carta).GetComponent<Carta>();

        Mazzo mazzo = Scene.Clickable("Mazzo", null, "TOP", -9f, -2f).AddComponent<Mazzo>();
        mazzo.prefabCarta = game.prefabCarta;
        mazzo.game = game;
        game.mazzo = mazzo;

        // Team 0 holds the local player and the partner, team 1 the left and right opponents; Seat
        // writes each player into team.giocatori at the index given here.
        game.squadre[0] = Team("Squadra1", game, -11f, 5f);
        game.squadre[1] = Team("Squadra2", game, 1.5f, 5f);
        // Only the local player is a GiocatoreAttivo; the discard pile and both sort buttons
        // receive it as their player.
        GiocatoreAttivo attivo = Seat<GiocatoreAttivo>("Tu", game.squadre[0], 0, 0f, -5f);
        // The partner's popup opens below its seat, so that all its lines are in view.
        Seat<Giocatore>("Compagno", game.squadre[0], 1, 0f, 5.8f).popup.transform.localPosition = new Vector3(0f, -1.5f, -4f);
        Seat<Giocatore>("Sinistra", game.squadre[1], 0, -11.5f, -1f);
        Seat<Giocatore>("Destra", game.squadre[1], 1, 11.5f, -1f);

        for (int i = 0; i < 2; i++) {
            // Pozzetto i belongs to squadre[i]; the two stack at x 11, at y -4 and -5.5.
            Pozzetto pozzetto = Scene.Sprite("Pozzetto" + (i + 1), null, "TOP", 11f, -4f - 1.5f * i).gameObject.AddComponent<Pozzetto>();
            pozzetto.prefabCarta = game.prefabCarta;
            pozzetto.team = game.squadre[i];
            pozzetto.game = game;
            game.pozzi[i] = pozzetto;
        }

        MonteScarti monte = Scene.Clickable("MonteScarti", null, "no_scarti", 9f, -2f).AddComponent<MonteScarti>();
        monte.gameObject.layer = Zone;
        monte.giocatoreAttivo = attivo;
        monte.game = game;
        monte.alertSkin = game.skinAllert;
        monte.noCarte = Resources.Load<Sprite>("no_scarti");
        // The discard window at z -3 holds Prendi (answer true) and Lascia (answer false), and is
        // stored inactive in finestraMonteScarti.
        GameObject finestra = Scene.Obj("FinestraMonteScarti", null, 0f, 0f, -3f);
        Scene.Sprite("Plane", finestra.transform, "finestraScarti").transform.localScale = new Vector3(12f, 8f, 1f);
        monte.risps = new RispostaMonteScarti[] { Risposta("Prendi", finestra, true, game), Risposta("Lascia", finestra, false, game) };
        finestra.SetActive(false);
        monte.finestraMonteScarti = finestra;
        game.monteScarti = monte;

        // Only team 0, the local side, gets a new-meld zone; it and its cancel button hold
        // references to each other.
        CombinazioneNuova nuova = Scene.Clickable("NuovaCombinazione", null, "nuovaCombinazione", 6f, -2f).AddComponent<CombinazioneNuova>();
        nuova.gameObject.layer = Zone;
        nuova.team = game.squadre[0];
        nuova.game = game;
        game.squadre[0].combiNuova = nuova;
        AnnullaCombinazione annulla = Scene.Clickable("Annulla", null, "annulla", 6f, -3.3f).AddComponent<AnnullaCombinazione>();
        annulla.combiNuova = nuova;
        nuova.annullaCombinazione = annulla;

        PulsanteCala cala = Scene.Button<PulsanteCala>("Cala", null, 3f, -2f);
        // The lay-down button starts invisible and unclickable, with renderer and collider both
        // off.
        cala.GetComponent<BoxCollider>().enabled = false;
        cala.GetComponent<SpriteRenderer>().enabled = false;
        game.pulsanteCala = cala;

        // The zip button is given y -2 and -1 as startY and endY; its two sort buttons, by number
        // and by suit, get x scale 0 and so have no width at start.
        pulsanteZip zip = Scene.Button<pulsanteZip>("Zip", null, -6f, -2f);
        zip.startY = -2f;
        zip.endY = -1f;
        zip.pulsante1 = Ordinamento("PerNumero", true, -6f, -3f, attivo, game);
        zip.pulsante2 = Ordinamento("PerSeme", false, -4.5f, -3f, attivo, game);

        // The exit panel pairs Abbandona (PulsanteAbbandonaPartita) with Resta
        // (PulsanteChiudiFinestra); the Esci button at the top right holds the panel in
        // FinestraAlert.
        GameObject alert = Panel("AlertEsci", "Vuoi abbandonare la partita?");
        Scene.Button<PulsanteAbbandonaPartita>("Abbandona", alert.transform, -2f, -1.5f).game = game;
        Scene.Button<PulsanteChiudiFinestra>("Resta", alert.transform, 2f, -1.5f).game = game;
        alert.SetActive(false);
        PulsanteEsci esci = Scene.Button<PulsanteEsci>("Esci", null, 11f, 6f);
        esci.FinestraAlert = alert;
        esci.game = game;
        // The no-connection and match-over panels each get a Menu button of the same
        // PulsanteAbbandonaPartita type, and both start hidden.
        game.noConnessione = Panel("NoConnessione", "Connessione al server non riuscita");
        Scene.Button<PulsanteAbbandonaPartita>("Menu", game.noConnessione.transform, 0f, -1.5f).game = game;
        game.noConnessione.SetActive(false);
        game.partitaTerminata = Panel("PartitaTerminata", "La partita e' terminata");
        Scene.Button<PulsanteAbbandonaPartita>("Menu", game.partitaTerminata.transform, 0f, -1.5f).game = game;
        game.partitaTerminata.SetActive(false);

        game.prefabPunteggo = ScoreWindow(game);
        // The first explanation is never deactivated, so a new match opens with it in front of the
        // table.
        Explanations(game);
    }

    /// <summary>
    /// Each team gets its own meld template: a drop zone on layer 8 with a fixed 1.1 by 1.5
    /// collider, the clean and dirty burraco sprites and a glow child, made into a prefab and kept
    /// in prefabCombiCreata.
    /// </summary>
    static Team Team(string name, Game game, float x, float y) {
        Team team = Scene.Obj(name, null, x, y).AddComponent<Team>();
        team.game = game;
        GameObject combi = Scene.Clickable("Combinazione", null, "combinazione", 0f, 0f);
        combi.layer = Zone;
        combi.GetComponent<BoxCollider>().size = new Vector3(1.1f, 1.5f, 0.2f);
        CombinazioneCreata creata = combi.AddComponent<CombinazioneCreata>();
        creata.BurracoPulito = Resources.Load<Sprite>("burracoPulito");
        creata.BurracoSporco = Resources.Load<Sprite>("burracoSporco");
        creata.bagliore = Scene.Sprite("bagliore", combi.transform, "bagliore");
        team.prefabCombiCreata = Driver.Prefab(combi).GetComponent<CombinazioneCreata>();
        return team;
    }

    /// <summary>
    /// Builds one seat of player type T and registers it in team.giocatori[index], so index must
    /// fit that array. Children are made before any scaling; Scene.Obj parents with world scale
    /// kept, so only later scaling carries them along.
    /// </summary>
    static T Seat<T>(string name, Team team, int index, float x, float y) where T : Giocatore {
        GameObject seat = Scene.Obj(name, null, x, y);
        T g = seat.AddComponent<T>();
        g.team = team;
        team.giocatori[index] = g;
        g.indicatoreTurno = Scene.Sprite("turno", seat.transform, "turno", 0f, 1.2f, 1f).gameObject;
        g.indicatoreTurno.SetActive(false);
        GameObject schermo = Scene.Sprite("schermoNome", seat.transform, "schermoNome", 0f, 0.8f, 1f).gameObject;
        schermo.transform.localScale = new Vector3(3f, 0.5f, 1f);
        TextMesh testo = Scene.Text("nome", seat.transform, string.Empty, 0f, 0.8f);
        NomeScorrevole scorrevole = testo.gameObject.AddComponent<NomeScorrevole>();
        scorrevole.schermoNome = schermo;
        scorrevole.txtNome = testo;
        g.nomeScorrevole = scorrevole;

        // The popup at z -4 holds six hidden lines from y 2 down to -3 and a "not registered" line
        // at its centre; it is scaled after its lines exist, so they shrink with it.
        GameObject popup = Scene.Sprite("popup", seat.transform, "popupGiocatore", 0f, 0f, -4f).gameObject;
        PopupGiocatore p = popup.AddComponent<PopupGiocatore>();
        p.nome = PopupText("Nome", popup, 2f);
        p.giocate = PopupText("Giocate", popup, 1f);
        p.vinte = PopupText("Vinte", popup, 0f);
        p.rating = PopupText("Rating", popup, -1f);
        p.data = PopupText("Data", popup, -2f);
        p.punti = PopupText("Punti", popup, -3f);
        p.testoNome = p.nome.gameObject;
        p.nonRegistrato = Scene.Text("NonRegistrato", popup.transform, "Giocatore non registrato").gameObject;
        g.popup = p;
        popup.transform.localScale = new Vector3(0.07199962f, 0.07199962f, 1f);
        // The exact type is compared, so only the three other seats get a sprite and a collider
        // and can be clicked.
        if (typeof(T) != typeof(GiocatoreAttivo)) {
            seat.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("TOP");
            seat.AddComponent<BoxCollider>();
        }
        return g;
    }

    static TextMesh PopupText(string name, GameObject popup, float y) {
        TextMesh t = Scene.Text(name, popup.transform, string.Empty, 0f, y);
        t.gameObject.SetActive(false);
        return t;
    }

    static RispostaMonteScarti Risposta(string name, GameObject finestra, bool response, Game game) {
        // Answer true goes left at x -2, false right at x 2; z -0.5 puts both in front of the
        // window sprite.
        RispostaMonteScarti r = Scene.Button<RispostaMonteScarti>(name, finestra.transform, response ? -2f : 2f, -4.5f, -0.5f);
        r.response = response;
        r.game = game;
        return r;
    }

    static PulsanteOrdinamento Ordinamento(string name, bool perNumero, float x, float y, Giocatore attivo, Game game) {
        PulsanteOrdinamento o = Scene.Button<PulsanteOrdinamento>(name, null, x, y);
        o.transform.localScale = new Vector3(0f, 1f, 1f);
        o.giocatoreAttivo = attivo;
        o.perNumero = perNumero;
        o.game = game;
        return o;
    }

    static GameObject Panel(string name, string text) {
        // Panels sit at z -6, in front of the table and the discard window; the text at y 1 stays
        // clear of the buttons Build puts at y -1.5.
        GameObject panel = Scene.Sprite(name, null, "pannello", 0f, 0f, -6f).gameObject;
        Scene.Text("testo", panel.transform, text, 0f, 1f);
        return panel;
    }

    static GameObject ScoreWindow(Game game) {
        // The root at z -7 lies in front of the panels; the share messages are children of root,
        // so they become part of the same template.
        GameObject root = Scene.Obj("Punteggio", null, 0f, 0f, -7f);
        GameObject window = Scene.Sprite("FinestraPunteggio", root.transform, "finestraPunteggio").gameObject;
        FinestraPunteggio fp = window.AddComponent<FinestraPunteggio>();
        fp.coriandoli = Scene.Obj("coriandoli", window.transform).AddComponent<ParticleSystem>();
        fp.pulsante = Scene.Button<PulsanteContinuaPunteggi>("Continua", window.transform, 3f, -5f, -0.5f);
        Score("Squadra1", window, -4f);
        Score("Squadra2", window, 4f);
        Scene.Sprite("BollinoRisultato", window.transform, "bollino", 0f, 4f);
        PulsanteCondividiPartita condividi = Scene.Button<PulsanteCondividiPartita>("CondividiPartita", window.transform, -3f, -5f, -0.5f);
        condividi.condividiOk = MenuScenes.Message("condivisoOk", root.transform);
        condividi.condividiNo = MenuScenes.Message("condivisoNo", root.transform);
        return Driver.Prefab(root);
    }

    static void Score(string name, GameObject window, float x) {
        GameObject sq = Scene.Obj(name, window.transform, x, 0f);
        string[] righe = { "Giocatori", "Carte", "BurracoPulito", "BurracoSporco", "Pozzetto", "Chiusura", "Totale", "VictoryPoint" };
        // Eight empty rows from y 3 down to -4 (3 - i); PunteggioSquadra is added only after them.
        for (int i = 0; i < righe.Length; i++) Scene.Text(righe[i], sq.transform, string.Empty, 0f, 3f - i);
        sq.AddComponent<PunteggioSquadra>();
    }

    static void Explanations(Game game) {
        GameObject primo = Step("Spiegazione1");
        GameObject secondo = Step("Spiegazione2");
        GameObject nuovaCalata = Step("NuovaCalata");
        // All three steps share the array tutte; the first step is told which array is its own and
        // which is the second, while the other two start hidden.
        GameObject[] tutte = { primo, secondo, nuovaCalata };
        Spiegzioni1Step step1 = primo.AddComponent<Spiegzioni1Step>();
        step1.spiegazioni = tutte;
        step1.primoStep = new GameObject[] { primo };
        step1.secondoStep = new GameObject[] { secondo };
        step1.game = game;
        step1.nuovaCalata = nuovaCalata;
        foreach (GameObject step in new GameObject[] { secondo, nuovaCalata }) {
            Spiegazioni2Step step2 = step.AddComponent<Spiegazioni2Step>();
            step2.spiegazioni = tutte;
            step2.game = game;
            step.SetActive(false);
        }
    }

    static GameObject Step(string name) {
        // Each step uses the sprite of its own name and sits at z -9, the nearest layer to the
        // camera at z -10.
        GameObject step = Scene.Clickable(name, null, name, 0f, 0f, -9f);
        step.transform.localScale = new Vector3(25f, 14f, 1f);
        return step;
    }
}
