/*
 * Builds the leaderboard, the trophies and stars shop, and the login and registration scenes in
 * code. The two scrolling scenes move the camera to their own area and put a table collider with
 * left and right borders under it through Panno; the rows, stars and trophies are made from
 * templates or loops that give each item its index, price and shared boxes. Info boxes, share
 * messages and alerts are built inactive and handed to the components that show them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The leaderboard, the trophies and stars shop, and the login and registration scenes.
/// </summary>
public static class ProfileScenes {

    /// <summary>
    /// Layer 10, the same table layer the match scene uses.
    /// </summary>
    const int LayerPanno = 10;

    // Trophy i counts what SocialPlugin.incrementiTrofei[i] adds up to 100: 25 wins, one match
    // with four clean burraco, one win by 20 victory points, 5 wins in a row, 100 games.
    static readonly string[] nomiTrofei = { "Campione", "Impresa di pulizie", "Cappotto", "Serie vincente", "Veterano" };
    static readonly string[] descrizioniTrofei = {
        "Vinci 25 partite",
        "Fai quattro burraco puliti in una sola partita",
        "Vinci una partita con 20 punti vittoria",
        "Vinci 5 partite di fila",
        "Gioca 100 partite"
    };

    // The leaderboard's rows go down from yInizio (-22.7) to the own row (-29.84): the camera looks there.
    public static void Classifica() {
        Scene.MainCamera().transform.position = new Vector3(0f, -26f, -10f);
        Classifica classifica = Scene.Obj("Classifica").AddComponent<Classifica>();
        classifica.StileLabel = new GUIStyle();
        classifica.windowStyle = new GUIStyle();
        classifica.buttonStyle = new GUIStyle();
        // The table and its borders are centred on the camera at (0, -26).
        classifica.rayPanno = Panno(0f, -26f, out classifica.latoSinistro, out classifica.latoDestro);

        // The row template puts position, user, points and games won at x -5, -3.5, 3 and 5; the
        // logged-in user's row is coloured yellow.
        GameObject riga = Scene.Obj("UtenteClassifica");
        UtenteClassifica utente = riga.AddComponent<UtenteClassifica>();
        utente.Posizione = Scene.Text("Posizione", riga.transform, string.Empty, -5f);
        utente.User = Scene.Text("User", riga.transform, string.Empty, -3.5f);
        utente.Punti = Scene.Text("Punti", riga.transform, string.Empty, 3f);
        utente.GiocateVinte = Scene.Text("GiocateVinte", riga.transform, string.Empty, 5f);
        utente.coloreLoggato = Color.yellow;
        classifica.prefUtenteClass = Driver.Prefab(riga).GetComponent<UtenteClassifica>();

        // Only collection 1 (everybody) is loaded; collection 0 (friends) stays empty.
        string[] collezioni = { "Amici", "Generale" };
        classifica.collezioniGO = new GameObject[2];
        classifica.pulsanti = new PulsanteCollezione[2];
        // Collection i gets its own container at (-1, -26) and a button at x 7.5, y -22.5 - 1.5 i,
        // with the sprites named after the collection and its "Sel" form.
        for (int i = 0; i < 2; i++) {
            classifica.collezioniGO[i] = Scene.Obj("Collezione" + collezioni[i], null, -1f, -26f);
            PulsanteCollezione pulsante = Scene.Button<PulsanteCollezione>(collezioni[i], null, 7.5f, -22.5f - 1.5f * i);
            pulsante.numeroCollezione = i;
            pulsante.classifica = classifica;
            pulsante.spriteSel = Resources.Load<Sprite>(collezioni[i] + "Sel");
            pulsante.spriteNonSel = Resources.Load<Sprite>(collezioni[i]);
            classifica.pulsanti[i] = pulsante;
        }

        // The share messages are placed at the camera centre (0, -26).
        PulsanteCondivdiClassifica condividi = Scene.Button<PulsanteCondivdiClassifica>("Condividi", null, 7.5f, -28f);
        condividi.condividiOk = Messaggio("condivisoOk", 0f, -26f);
        condividi.condividiNo = Messaggio("condivisoNo", 0f, -26f);
        Scene.Button<PulsanteIndietro>("Indietro", null, -7.5f, -22f);
    }

    // The camera stands where PulsanteCondiviTrofei puts it back, between the boxes' open places
    // (y -18.46 and -23.82); its screenshot is taken at x -51.31695, where Screenshot is.
    public static void TrofeiStelle() {
        Scene.MainCamera().transform.position = new Vector3(12.77728f, -20f, -10f);
        MenuTrofeiStelle menu = Scene.Obj("MenuTrofeiStelle").AddComponent<MenuTrofeiStelle>();
        // The borders land at x 3.27728 and 22.27728, 9.5 either side of the camera.
        menu.rayPanno = Panno(12.77728f, -20f, out menu.latoSinistro, out menu.latoDestro);
        menu.punti = Scene.Text("punti", null, "0", 7f, -15.7f);

        // The screenshot object lies far to the left of the camera, and each trophy later adds a
        // copy of itself there.
        Screenshot screenshot = Scene.Obj("Screenshot", null, -51.31695f, -18f).AddComponent<Screenshot>();
        screenshot.stella = Scene.Sprite("stella", screenshot.transform, "stellaSconosciuto");
        screenshot.faccia = Faccia(screenshot.transform);

        // The active star box at z -4 holds a star with its face, a tilt of 8 degrees on z and a
        // rotation time of 1.
        GameObject boxAttivo = Scene.Sprite("BoxInfoAttivo", null, "boxAttivo", 17.5f, -19f, -4f).gameObject;
        BoxInfoAttivo attivo = boxAttivo.AddComponent<BoxInfoAttivo>();
        attivo.conStella = Scene.Obj("conStella", boxAttivo.transform, 0f, 0.3f, -0.1f);
        attivo.stella = Scene.Sprite("stella", attivo.conStella.transform, "stellaSconosciuto");
        attivo.faccia = Faccia(attivo.conStella.transform);
        attivo.rotazioneSinistra = new Vector3(0f, 0f, 8f);
        attivo.tempoRotazione = 1f;
        Scene.Button<PulsanteChiudiAttivo>("ChiudiAttivo", boxAttivo.transform, 0.8f, -0.8f, -0.2f).box = attivo;
        // Closed as chiudi leaves it; scaled last, as children keep their world scale.
        boxAttivo.transform.localScale = new Vector3(0.04433231f, 0.04433231f, 0.04433231f);
        boxAttivo.SetActive(false);

        // The trophy info box shows image, name, two description lines, state and percentage, and
        // keeps the active star box in attivo.
        BoxInfoTrofeo info = Scene.Sprite("BoxInfoTrofeo", null, "boxTrofeo", 12.8762f, -33.01025f, -3f).gameObject.AddComponent<BoxInfoTrofeo>();
        Transform t = info.transform;
        info.immagine = Scene.Sprite("immagine", t, "trofeoBloccato", -3f, 0f, -0.1f);
        info.nome = Scene.Text("nome", t, string.Empty, -1.5f, 1f);
        info.descrizione1 = Scene.Text("descrizione1", t, string.Empty, -1.5f, 0.3f);
        info.descrizione2 = Scene.Text("descrizione2", t, string.Empty, -1.5f, -0.3f);
        info.stato = Scene.Text("stato", t, string.Empty, -1.5f, -1f);
        info.percentuale = Scene.Text("percentuale", t, string.Empty, 2f, -1f);
        info.attivo = attivo;
        Scene.Button<PulsanteChiudiBoxTrofeo>("ChiudiTrofeo", t, 3.5f, 1.2f, -0.2f).box = info;

        for (int i = 0; i < 5; i++) {
            // Trophies stand at x 7.5, 10, 12.5, 15 and 17.5; each object is named by the first
            // word of its name, for example "Serie" for "Serie vincente", and loads
            // TrofeiStelle/trofeo0 to trofeo4.
            GameObject go = Scene.Obj(nomiTrofei[i].Split(' ')[0], null, 7.5f + 2.5f * i, -17.3f);
            go.AddComponent<BoxCollider>();
            Scene.Sprite("sprite", go.transform, "trofeoBloccato");
            Trofeo trofeo = go.AddComponent<Trofeo>();
            trofeo.nome = nomiTrofei[i];
            trofeo.descrizione = descrizioniTrofei[i];
            trofeo.indice = i;
            trofeo.box = info;
            trofeo.sprite = Resources.Load<Sprite>("TrofeiStelle/trofeo" + i);
            trofeo.sfondoAzzurro = Resources.Load<Sprite>("TrofeiStelle/sfondoAzzurro");
            // The screenshot copies run from x -4 to 4 in steps of 2, each trophy sprite at z -0.1
            // in front of its grey background.
            trofeo.sfondoScreen = Scene.Sprite("sfondo" + i, screenshot.transform, "sfondoGrigio", -4f + 2f * i, 2.5f);
            trofeo.spriteScreen = Scene.Sprite("trofeo" + i, screenshot.transform, "trofeoBloccato", -4f + 2f * i, 2.5f, -0.1f);
            trofeo.particellare1 = Scene.Obj("particellare1", go.transform).AddComponent<ParticleSystem>();
            trofeo.particellare2 = Scene.Obj("particellare2", go.transform).AddComponent<ParticleSystem>();
            // Scaled after the children exist, so the sprite and particles follow the trophy's
            // scale.
            go.transform.localScale = new Vector3(1.219543f, 1.265848f, 1f);
        }

        GameObject boxAcquisto = Scene.Sprite("BoxAcquistoStella", null, "boxAcquisto", 12.8762f, -11.6197f, -2.598764f).gameObject;
        Transform b = boxAcquisto.transform;
        BoxAcquistoStella box = boxAcquisto.AddComponent<BoxAcquistoStella>();
        box.conStella = Scene.Obj("conStella", b, 0f, 0.8f, -0.1f);
        box.stella = Scene.Sprite("stella", box.conStella.transform, "stellaSconosciuto");
        box.faccia = Faccia(box.conStella.transform);
        box.rotazioneSinistra = new Vector3(0f, 0f, 8f);
        box.tempoRotazione = 1f;
        // The purchase box offers three buttons at x -2.5, 0 and 2.5, by experience, by euro and
        // the one named Mezzo.
        box.esperienza = Scene.Button<PulsanteAcquistoEsperienza>("Esperienza", b, -2.5f, -1.5f, -0.2f);
        box.euro = Scene.Button<PulsanteAcquistoEuro>("Euro", b, 0f, -1.5f, -0.2f);
        box.mezzo = Scene.Button<PulsanteAcquistoMezzo>("Mezzo", b, 2.5f, -1.5f, -0.2f);
        Scene.Button<PulsanteChiudiBoxAcquista>("ChiudiAcquisto", b, 3.5f, 1.5f, -0.2f).box = box;

        // Eleven stars in two rows; star i costs 500 + 250 i experience or 1 + 0.5 i euro
        // (halves are exact in a float, so the price images are bottone100, bottone150...).
        for (int i = 0; i < 11; i++) {
            // Six stars per row, the second row shifted half a step: i = 7 gives i % 6 = 1 and i /
            // 6 = 1, so x = 5 + 1.7 + 0.85 = 7.55 and y = -23.3.
            GameObject go = Scene.Obj("Stella" + i, null, 5f + 1.7f * (i % 6) + 0.85f * (i / 6), -21.3f - 2f * (i / 6));
            go.AddComponent<BoxCollider>();
            Transform effetto = Scene.Obj("effettoClick", go.transform).transform;
            Scene.Sprite("stella", effetto, "stellaSconosciuto");
            // SocialPlugin.faccieStelle must hold at least eleven entries, as i reaches 10.
            Scene.Sprite("faccia", effetto, SocialPlugin.faccieStelle[i], 0f, 0f, -0.1f);
            Scene.Sprite("azione", go.transform, "TrofeiStelle/compra", 0f, -0.6f, -0.1f);
            StellaLista stella = go.AddComponent<StellaLista>();
            // Stars share one purchase box, one active box and one screenshot; only the index and
            // the prices tell them apart.
            stella.indiceStella = i.ToString();
            stella.punti_esperienza = 500 + 250 * i;
            stella.euro = 1f + 0.5f * i;
            stella.box = box;
            stella.attivo = attivo;
            stella.screenshot = screenshot;
        }

        PulsanteCondiviTrofei condividi = Scene.Button<PulsanteCondiviTrofei>("Condividi", null, 20.5f, -15.7f);
        // Share and restore messages sit at the camera centre, in front at z -8.
        condividi.condividiOk = Messaggio("condivisoOk", 12.77728f, -20f);
        condividi.condividiNo = Messaggio("condivisoNo", 12.77728f, -20f);
        // Bought stars come back with the login (stelle_comprate).
        PulsanteRipristina ripristina = Scene.Button<PulsanteRipristina>("Ripristina", null, 18.5f, -15.7f);
        ripristina.mex = Messaggio("ripristino", 12.77728f, -20f);
        Scene.Text("testo", ripristina.mex.transform, "Accedi al tuo account per riavere le stelle comprate");
        Scene.Button<PulsanteIndietro>("Indietro", null, 5f, -15.7f);
    }

    // The login form on the left; the registration form and the other buttons in pulsanti, which
    // the scripts hide once logged in or registered.
    public static void Registrazione() {
        Scene.MainCamera();
        MenuRegistrazione menu = Scene.Obj("MenuRegistrazione").AddComponent<MenuRegistrazione>();
        menu.skinAllert = Scene.Skin();
        menu.testoLogin = Scene.Text("testoLogin", null, "Accedi o registrati", 0f, 4.3f);

        // The login form sits on the left, outside pulsanti, with the email limited to 60
        // characters and the password to 20.
        Form login = Scene.Obj("Accesso", null, -5f, 0f).AddComponent<Form>();
        login.testi = new List<TextInput> {
            Campo(login, "Email", 0f, 1.5f, 3.4f, TextInput.tipoInput.Email, 60),
            Campo(login, "Pwd", 0f, 0.3f, 3.4f, TextInput.tipoInput.Nessuno, 20)
        };
        menu.formLogin = login.gameObject;
        PulsanteLogin accedi = Scene.Button<PulsanteLogin>("Login", login.transform, 0f, -1f);
        accedi.menu = menu;
        accedi.form = login;

        // The registration form and its Registrami and Facebook buttons live under pulsanti, so
        // hiding that one object hides them together.
        GameObject pulsanti = Scene.Obj("pulsanti");
        menu.pulsanti = pulsanti;
        Form registrazione = Scene.Obj("Registrazione", pulsanti.transform, 3.5f, 0f).AddComponent<Form>();
        // Date fields take integers of 2, 2 and 4 digits; the names allow 30 characters, email 60,
        // password and confirmation 20 each.
        registrazione.testi = new List<TextInput> {
            Campo(registrazione, "Nome", -1.8f, 3f, 3.2f, TextInput.tipoInput.Nessuno, 30),
            Campo(registrazione, "Cognome", 1.8f, 3f, 3.2f, TextInput.tipoInput.Nessuno, 30),
            Campo(registrazione, "Giorno", -2.2f, 1.8f, 1.6f, TextInput.tipoInput.Intero, 2),
            Campo(registrazione, "Mese", 0f, 1.8f, 1.6f, TextInput.tipoInput.Intero, 2),
            Campo(registrazione, "Anno", 2.2f, 1.8f, 1.6f, TextInput.tipoInput.Intero, 4),
            Campo(registrazione, "Email", 0f, 0.6f, 5f, TextInput.tipoInput.Email, 60),
            Campo(registrazione, "Pwd", 0f, -0.6f, 5f, TextInput.tipoInput.Nessuno, 20),
            Campo(registrazione, "Conferma", 0f, -1.8f, 5f, TextInput.tipoInput.Nessuno, 20)
        };
        PulsanteRegistrami registrami = Scene.Button<PulsanteRegistrami>("Registrami", pulsanti.transform, 3.5f, -3f);
        registrami.menu = menu;
        registrami.form = registrazione;
        Scene.Button<PulsanteFacebook>("Facebook", pulsanti.transform, -5f, -2.6f).menu = menu;
        // Indietro is outside pulsanti, so it stays when that container is hidden.
        Scene.Button<PulsanteIndietro>("Indietro", null, -7.8f, 4.2f);

        // Nothing hides an alert again: they stand where they cover no field or button.
        menu.alertOkLogin = Alert("alertOkLogin", 0f, 0f, "Accesso effettuato");
        menu.alertNoLogin = Alert("alertNoLogin", -5f, -4.2f, "Email o password errata");
        menu.alertRegistrato = Alert("alertRegistrato", 3.5f, -4.2f, "Registrazione non riuscita");
        menu.alertOkRegistrazione = Alert("alertOkRegistrazione", 3.5f, 0f, "Registrazione completata");
    }

    // The table on the rayPanno layer, and the borders that sistemaBordi moves to the screen's edges.
    static LayerMask Panno(float x, float y, out Transform sinistro, out Transform destro) {
        // The table at z 5 is 40 by 20 around (x, y); the borders lie 9.5 to each side, and the
        // mask returned is 1 << 10 = 1024.
        GameObject panno = Scene.Obj("Panno", null, x, y, 5f);
        panno.transform.localScale = new Vector3(40f, 20f, 1f);
        panno.AddComponent<BoxCollider>();
        panno.layer = LayerPanno;
        sinistro = Scene.Obj("latoSinistro", null, x - 9.5f, y).transform;
        destro = Scene.Obj("latoDestro", null, x + 9.5f, y).transform;
        return 1 << LayerPanno;
    }

    static GameObject Messaggio(string name, float x, float y) {
        // The message is made with no parent, so this position is also its world position, at z
        // -8.
        GameObject mex = MenuScenes.Message(name);
        mex.transform.position = new Vector3(x, y, -8f);
        return mex;
    }

    // A face the scripts set later.
    static SpriteRenderer Faccia(Transform parent) {
        return Scene.Obj("faccia", parent, 0f, 0f, -0.1f).AddComponent<SpriteRenderer>();
    }

    static TextInput Campo(Form form, string name, float x, float y, float larghezza, TextInput.tipoInput tipo, int max) {
        // The width and the 0.8 height are set after the text child exists, so the text stretches
        // with the field.
        GameObject go = Scene.Clickable(name, form.transform, "textInput", x, y);
        TextInput input = go.AddComponent<TextInput>();
        input.testo = string.Empty;
        input.textMesh = Scene.Text("testo", go.transform, string.Empty);
        go.transform.localScale = new Vector3(larghezza, 0.8f, 1f);
        input.tipo = tipo;
        input.maxCaratteri = max;
        input.okSprite = Resources.Load<Sprite>("textInputOk");
        input.errorSprite = Resources.Load<Sprite>("textInputErrore");
        return input;
    }

    static GameObject Alert(string name, float x, float y, string testo) {
        // Each alert uses the sprite of its own name and stands at z -2, hidden until the scene's
        // scripts show it.
        GameObject alert = Scene.Sprite(name, null, name, x, y, -2f).gameObject;
        Scene.Text("testo", alert.transform, testo);
        alert.SetActive(false);
        return alert;
    }
}
