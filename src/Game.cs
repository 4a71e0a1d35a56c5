/*
 * Runs the client side of a four-seat, two-team card table: it sets up sounds and table borders,
 * handles mouse releases on cards, draws modal alert windows, and talks to a game server over TCP.
 * AvvioPartita loads the player's stats from PlayerPrefs, then starts the nested Connessione on a
 * background task; its Run connects, starts a reader thread and sends the login line. Each server
 * line is split on '#' and dispatched by its first field. Any change to Unity objects is pushed to
 * the main thread with Loom.QueueOnMainThread. Server seat numbers are mapped to local team and
 * player slots relative to posizioneAttivo.
 */
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public class Game : MonoBehaviour
{
    public Mazzo mazzo;
    public MonteScarti monteScarti;
    public int pozzettoPrendere;
    public LayerMask rayMask;
    public LayerMask rayMaskCarta;
    public LayerMask rayPanno;

    /// <summary>
    /// Index 0 is always the local player's team, and squadre[0].giocatori[0] is the local player;
    /// index 1 holds the opponents.
    /// </summary>
    public Team[] squadre = new Team[2];
    public Pozzetto[] pozzi = new Pozzetto[2];
    /// <summary>
    /// Server seat (0 to 3) of the local player, set by a PosizioneGiocatore message; getPosizione
    /// needs it before any seat can be mapped.
    /// </summary>
    public int posizioneAttivo = -1;
    public Connessione connessione;
    public Carta prossimaCarta;
    public static bool confermaCombi = true;
    [HideInInspector]
    public bool mostraGui = true;
    bool avvioGioco = false;
    string textInizioPartita = string.Empty;
    public bool pescato = false;
    public bool turnoGiocatore = false;
    public string nomeAttivo;
    public int puntiAttivo;
    public int giocateAttivo;
    public int vinteAttivo;
    public int stellaApplicata;
    public string dataBurraco;
    [HideInInspector]
    public bool focus = true;

    public Carta prefabCarta = null;
    public GameObject prefabPunteggo = null;

    public GUISkin skinAllert;

    [HideInInspector]
    public AudioSource SuonoCartaTavolo;
    [HideInInspector]
    public AudioSource SuonoTurno;
    [HideInInspector]
    public AudioSource SuonoSporco;
    [HideInInspector]
    public AudioSource SuonoPulito;
    [HideInInspector]
    public AudioSource SuonoOrdina;
    [HideInInspector]
    public AudioSource SuonoCombinazione;
    [HideInInspector]
    public AudioSource SuonoAvviso;
    [HideInInspector]
    public AudioSource SuonoSconfitta;
    [HideInInspector]
    public AudioSource SuonoVittoria;

    public Transform latoSinistro;
    public Transform latoDestro;

    bool mostraFinestraNoTurno = false;
    bool mostraFinestraNoScarto = false;
    bool mostraFinestraInizioPartita = false;
    public bool isPartitaTerminata = false;
    bool backButtonInizioPartita = false;
    float timeLampeggio = 0;
    bool lampeggio = true;

    public GameObject noConnessione;
    public GameObject partitaTerminata;
    public PulsanteCala pulsanteCala;

    void Awake()
    {
        // Alert fonts scale with screen height, e.g. a 1080-pixel screen gives (int)75.6 = 75.
        skinAllert.label.fontSize = (int)(Screen.height * 0.07f);
        skinAllert.button.fontSize = (int)(Screen.height * 0.07f);
    }

    void Start()
    {
        try { 
            GameObject musica = GameObject.FindGameObjectWithTag("MusicaMenu");
            // The saved music setting is scaled by 0.1, so a stored 7 gives volume 0.7; without
            // the tagged object the lookup fails and the volume is left as is.
            musica.GetComponent<AudioSource>().volume = PlayerPrefs.GetInt("Musica", 1) * 0.1f;
        }catch (UnityException e)
        {

        }

        AudioSource[] suoni = GetComponents<AudioSource>();
        

        for (int i = 0; i < suoni.Length; i++)
        {
            // The effects setting is an int, default 1, applied to every AudioSource on this
            // object.
            suoni[i].volume = PlayerPrefs.GetInt("Effetti", 1);
        }

        // The role of each sound is fixed by component order, so the object needs at least nine
        // AudioSources, in this order.
        SuonoCartaTavolo = suoni[0];
        SuonoTurno = suoni[1];
        SuonoSporco = suoni[2];
        SuonoPulito = suoni[3];
        SuonoOrdina = suoni[4];
        SuonoCombinazione = suoni[5];
        SuonoAvviso = suoni[6];
        SuonoSconfitta = suoni[7];
        SuonoVittoria = suoni[8];

        focus = true;

        // Stops the device screen from sleeping during a match.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        sistemaBordi();
    }

    float polliciSchermo()
    {
        // Computes the screen diagonal in pixels and divides it by dpi to get inches; e.g.
        // 1920x1080 gives about 2203 pixels, which at 441 dpi is about 5.0 inches. It returns 0
        // when the platform reports no dpi.
        float aS = Screen.width * Screen.width;
        float bS = Screen.height * Screen.height;
        float s = Mathf.Sqrt(aS + bS);

        if (Screen.dpi != 0)
        {
            return s / Screen.dpi;
        }
        else
        {
            return 0;
        }
    }

    public void AvvioPartita()
    {
        // Clears any card selection left over from an earlier match before the new one starts.
        Carta.carteSelezionate.Clear();

        //Ottengo i dati del player dalle playerPref
        if (PlayerPrefs.HasKey("nomeUtente"))
        {
            Debug.Log("Il mio nome utente: " + PlayerPrefs.GetString("nomeUtente"));
            nomeAttivo = PlayerPrefs.GetString("nomeUtente");
        }
        else
        {
            nomeAttivo = "anonimo";
        }
        // If the key is absent, punti and vinte keep their current field values, while giocate and
        // stella_applicata fall back to -1.
        if (PlayerPrefs.HasKey("punti"))
        {
            puntiAttivo = PlayerPrefs.GetInt("punti");
        }
        //-1 e il valore di default
        if (PlayerPrefs.HasKey("giocate"))
        {
            giocateAttivo = PlayerPrefs.GetInt("giocate");
        }
        else
        {
            giocateAttivo = -1;
        }
        if (PlayerPrefs.HasKey("vinte"))
        {
            vinteAttivo = PlayerPrefs.GetInt("vinte");
        }
        //-1 e il valore di default
        if (PlayerPrefs.HasKey("stella_applicata"))
        {
            stellaApplicata = PlayerPrefs.GetInt("stella_applicata");
        }
        else
        {
            stellaApplicata = -1;
        }
        if (PlayerPrefs.HasKey("data"))
        {
            dataBurraco = PlayerPrefs.GetString("data");
        }
        else
        {
            dataBurraco = "00/00/0000";
        }

        // avvioGioco lets OnGUI draw the start window; the flag that actually opens it is set
        // later by Connessione.
        avvioGioco = true;
        connessione = new Connessione(this);
        // Loom is reset and set up again before the background task and the main-thread queue are
        // first used in this match.
        Loom.initialized = false;
        Loom.Initialize();

        Analytics.Evento("Burraco", "Info", "Schermo", "" + polliciSchermo());
        // Run blocks on the TCP connect, so it is kept off the main thread.
        Loom.RunAsync(() =>
        {
            connessione.Run();
        });
    }

    /// <summary>
    /// Casts rays from the left and right middle of the screen onto the table layer and moves the
    /// two border transforms inside the visible area. The shift of the left border also sets how
    /// many team combinations and hand cards fit in a row.
    /// </summary>
    void sistemaBordi()
    {
        Vector2 v;
        v = new Vector2();
        v.x = 0;
        v.y = Screen.height / 2;

        Ray ray = Camera.main.ScreenPointToRay(v);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, rayPanno))
        {
            // scostamento is how far the visible left edge, pulled in by the fixed margin, lies
            // from the current border. A negative value means more room, so items are added to the
            // row; a positive one means less room, so items are removed.
            float scostamento = hit.point.x + 1.1274f - latoSinistro.position.x;
            float valAssoluto = Mathf.Abs(scostamento);
            int NumeroDiffX;
            if (scostamento < 0)
            {
                // Combinations per row change by whole offSetX steps; e.g. a shift of -0.9 with a
                // step of 0.4 gives floor(2.25) = 2 more.
                NumeroDiffX = (int)Mathf.Floor(valAssoluto / Team.offSetX);
                Team.combinazioniPerRiga = Team.combinazioniPerRigaI + NumeroDiffX;
            }
            else
            {
                NumeroDiffX = (int)Mathf.Floor(valAssoluto / Team.offSetX);
                Team.combinazioniPerRiga = Team.combinazioniPerRigaI - NumeroDiffX;
            }
            Debug.Log(Team.combinazioniPerRiga);
            // The hand row is shifted by twice the amount. Ceil is used when removing cards, so a
            // partial step still drops a card; e.g. 0.9 with a step of 0.4 removes 3.
            scostamento *= 2;
            valAssoluto = Mathf.Abs(scostamento);
            if (scostamento < 0)
            {
                NumeroDiffX = (int)Mathf.Floor(valAssoluto / GiocatoreAttivo.offsetX);
                GiocatoreAttivo.cartePerRiga = GiocatoreAttivo.cartePerRigaI + NumeroDiffX;
            }
            else
            {
                NumeroDiffX = (int)Mathf.Ceil(valAssoluto / GiocatoreAttivo.offsetX);
                GiocatoreAttivo.cartePerRiga = GiocatoreAttivo.cartePerRigaI - NumeroDiffX;
            }

            latoSinistro.position = new Vector3(hit.point.x + 1.1274f, latoSinistro.position.y, latoSinistro.position.z);
        }
        v.x = Screen.width;
        ray = Camera.main.ScreenPointToRay(v);
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, rayPanno))
        {
            // The right border takes the y and z of the left border, so only x comes from the
            // right-hand ray.
            latoDestro.position = new Vector3(hit.point.x - 1.1274f, latoSinistro.position.y, latoSinistro.position.z);
        }
    }

    void Update()
    {
        gestioneMouseUp();
        timeLampeggio += Time.deltaTime;
        // The blink flag stays true for just over 1 second and false for just over 0.5 seconds,
        // which drives the blinking search label.
        if ((timeLampeggio > 1 && lampeggio) || (timeLampeggio > 0.5f && !lampeggio))
        {
            lampeggio = !lampeggio;
            timeLampeggio = 0;
        }
    }

    /// <summary>
    /// Handles left-button release in one of two ways: a drop on a rayMask target, or a drop onto
    /// another card (or a click) when only cards are under the pointer.
    /// </summary>
    void gestioneMouseUp()
    {
        if (Input.GetMouseButtonUp(0))
        {
            RaycastHit hits;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hits, Mathf.Infinity, rayMask))
            {
                RaycastHit hitsCarta;
                if (Physics.Raycast(ray, out hitsCarta, Mathf.Infinity, rayMaskCarta))
                {
                    // The target receives the card under the pointer, which is taken to be the
                    // card being released.
                    hits.collider.SendMessage("MouseUp", hitsCarta.collider.GetComponent<Carta>());
                }
            }
            else if (Physics.Raycast(ray, out hits, Mathf.Infinity, rayMaskCarta))
            {
                // The top card is moved to the World layer for a moment so the next card ray can
                // reach a card under it, as long as World is outside rayMaskCarta.
                hits.collider.gameObject.layer = (int)LayerNum.World;
                RaycastHit hitsCarta;
                if (Physics.Raycast(ray, out hitsCarta, Mathf.Infinity, rayMaskCarta))
                {
                    hitsCarta.collider.SendMessage("MouseUp", hits.collider.GetComponent<Carta>());
                }
                else
                {
                    // With no card underneath, a release shorter than Carta.tempoPerClick after
                    // the card's recorded click time counts as a click and selects the card.
                    if (Time.time - hits.collider.GetComponent<Carta>().tempoClick < Carta.tempoPerClick)
                    {
                        hits.collider.SendMessage("Selezionata");
                    }
                }
                // The card is always put back on Default, whatever layer it had before.
                hits.collider.gameObject.layer = (int)LayerNum.Default;
            }
        }
    }

    /// <summary>
    /// The message depends on the state: not the player's turn, already drawn, or not yet drawn.
    /// </summary>
    void FinestraNoTurno(int windowID)
    {
        //Finestra per la gestione dei messaggi d'errore dello scarto
        if (turnoGiocatore)
        {
            if (pescato)
            {
                GUI.Label(RisoluzioneGui.alert.testoUnaRiga, "Hai gia pescato!");
            }
            else
            {
                GUI.Label(RisoluzioneGui.alert.testoUnaRiga, "Non hai ancora pescato!");

            }
        }
        else
        {
            GUI.Label(RisoluzioneGui.alert.testoUnaRiga, "Non e' il tuo turno!");
        }

        if (GUI.Button(RisoluzioneGui.alert.pulsanteOk, "OK"))
        {
            mostraFinestraNoTurno = false;
        }
    }

    void FinestraNoScarto(int windowID)
    {
        GUI.Label(RisoluzioneGui.alert.testoDueRighe[0], "Non puoi scartare");
        GUI.Label(RisoluzioneGui.alert.testoDueRighe[1], "l'ultima carta pescata");

        if (GUI.Button(RisoluzioneGui.alert.pulsanteOk, "Ok"))
        {
            mostraFinestraNoScarto = false;
        }
    }

    /// <summary>
    /// With mostraPulsante set, shows the server text and a button back to the main menu; otherwise
    /// shows the blinking search label above the current status text.
    /// </summary>
    void finestraInizioPartita(int windowID)
    {
        if (backButtonInizioPartita)
        {
            GUI.Label(RisoluzioneGui.alert.testoUnaRiga, textInizioPartita);

            if (GUI.Button(RisoluzioneGui.alert.pulsanteMenuIniziale, "Menu' Iniziale"))
            {
                Application.LoadLevel("mainMenu");
            }
        }
        else
        {   
            if (lampeggio) { 
                GUI.Label(RisoluzioneGui.alert.testoIniziale, "Cerco altri giocatori...");
            }
            GUI.Label(RisoluzioneGui.alert.testoBlink, textInizioPartita);
        }
    }

    /// <summary>
    /// The start window takes precedence over the other alerts, and NoTurno over NoScarto; all of
    /// them use window id 0 and the alert skin.
    /// </summary>
    void OnGUI()
    {
        if (mostraGui)
        {
            if (mostraFinestraInizioPartita)
            {
                if (avvioGioco)
                {
                    GUI.skin = skinAllert;
                    GUI.Window(0, RisoluzioneGui.alert.finestra, finestraInizioPartita, "");
                }
            }
            else
            {
                if (mostraFinestraNoTurno)
                {
                    GUI.skin = skinAllert;
                    GUI.Window(0, RisoluzioneGui.alert.finestra, FinestraNoTurno, "");
                }
                else if (mostraFinestraNoScarto)
                {
                    GUI.skin = skinAllert;
                    GUI.Window(0, RisoluzioneGui.alert.finestra, FinestraNoScarto, "");
                }
            }
        }
    }

    public void MostraNoTurno()
    {
        mostraFinestraNoTurno = true;
        SuonoAvviso.Play();
    }

    public void MostraNoScarto()
    {
        mostraFinestraNoScarto = true;
        SuonoAvviso.Play();
    }

    public void OnApplicationQuit()
    {
        try
        {
            connessione.chiudi();
        }
        catch
        {

        }
    }

    /// <summary>
    /// Runs as the iTween oncomplete callback of an animated discard, so the card joins the discard
    /// pile only when it arrives there.
    /// </summary>
    void fineAnimazioneScarto(Carta carta)
    {
        monteScarti.InsertCarta(carta);
    }


    /// <summary>
    /// Called from the reader thread; only the sound goes through the main-thread queue. It returns
    /// true so the dispatcher can return its result directly.
    /// </summary>
    public bool ComunicazioniInizioPartita(string testo, bool mostraPulsante)
    {
        mostraFinestraInizioPartita = true;
        textInizioPartita = testo;
        backButtonInizioPartita = mostraPulsante;
        Loom.QueueOnMainThread(() =>
        {
            SuonoAvviso.Play();
        });
        return true;
    }

    public bool ChiudiFinestraInizioPartita()
    {
        mostraFinestraInizioPartita = false;
        Debug.Log("ciao4444");
        return true;
    }

    /// <summary>
    /// puntiSq1 is the local team's score and chiusuraSquadra is the index of the team that closed.
    /// Both teams are handed to a new score window.
    /// </summary>
    public bool ChiudiPartita(int puntiSq1, int puntiSq2, int chiusuraSquadra)
    {
        turnoGiocatore = false;
        squadre[0].giocatori[0].Turno(true);

        GameObject finestraPunteggio = Instantiate(prefabPunteggo);
        FinestraPunteggio fp = finestraPunteggio.transform.FindChild("FinestraPunteggio").GetComponent<FinestraPunteggio>();


        squadre[0].PuntiInMano = puntiSq1;
        squadre[1].PuntiInMano = puntiSq2;
        squadre[chiusuraSquadra].partitaChiusa = true;
        fp.Squadra1 = squadre[0];
        fp.Squadra2 = squadre[1];

        return true;
    }

    void OnApplicationFocus(bool focusStatus)
    {
        focus = focusStatus;
    }

    /// <summary>
    /// Hides the GUI and deactivates the local player and both teams; callers then activate the
    /// matching error panel.
    /// </summary>
    public void errore()
    {
        mostraGui = false;
        squadre[0].giocatori[0].gameObject.SetActive(false);
        squadre[0].gameObject.SetActive(false);
        squadre[1].gameObject.SetActive(false);
    }

    /// <summary>
    /// Owns the TCP connection. The reader thread parses server lines, and Invia writes
    /// '#'-separated requests.
    /// </summary>
    public class Connessione
    {
        StreamReader input;
        StreamWriter output;
        TcpClient client;
        Game game;
        public static string indirizzo = "203.0.113.10";
        public static int porta = 60000;

        public Connessione(Game g)
        {
            game = g;
        }

        public void Run()
        {
            Loom.QueueOnMainThread(() =>
            {
                game.mostraFinestraInizioPartita = true;
            });
            try
            {
                // On failure, the connection panel is shown and Run returns before the reader
                // thread starts or the login is sent.
                client = new TcpClient(indirizzo, porta);
                input = new StreamReader(client.GetStream(), Encoding.UTF8);
                output = new StreamWriter(client.GetStream());
            }
            catch
            {
                Loom.QueueOnMainThread(() =>
                {
                    game.noConnessione.SetActive(true);
                    game.errore();
                });
                return;
            }
            // The reader starts before the login goes out, so the server's first replies are
            // handled.
            Thread t = new Thread(Lettura);
            t.Start();

            // Login fields, in order: name, games played, games won, points, star flag and date.
            Invia(TipoRichiesta.Login, new string[] {game.nomeAttivo, "" +  game.giocateAttivo,"" +  game.vinteAttivo,"" +  game.puntiAttivo,"" +  game.stellaApplicata,game.dataBurraco});
            Invia("PP");
        }

        private void Lettura()
        {
            Analytics.Evento("Burraco", "Partite", "Avvio", "RicercaGiocatori");
            try
            {
                string s;
                // Each server line is split on '#'; field 0 is the message type and the rest are
                // its arguments.
                while (input != null && (s = input.ReadLine()) != null)
                {
                    string[] risposte = s.Split('#');
                    Debug.Log("Server:" + s);
                    interpreta(risposte);
                }
                // If the stream ends before a FinePartita message, the match is shown as
                // terminated.
                if (!game.isPartitaTerminata)
                {
                    Loom.QueueOnMainThread(() =>
                    {
                        game.errore();
                        game.partitaTerminata.SetActive(true);
                    });
                }
            }
            catch
            {
                Loom.QueueOnMainThread(() =>
                {
                    game.noConnessione.SetActive(true);
                    game.errore();
                });
            }
        }

        /// <summary>
        /// Runs on the reader thread. Handlers parse fields here or inside queued lambdas and
        /// change Unity objects only on the main thread. Unknown types are ignored.
        /// </summary>
        bool interpreta(string[] s)
        {
            TipoRisposta ts = TipoRispostaMethods.getTipo(s[0]);
            switch (ts)
            {

                case TipoRisposta.CartaAttivo:
                    return cartaAttivo(s);
                case TipoRisposta.CartaPassivo:
                    return cartaPassivo(s);
                case TipoRisposta.PosizioneGiocatore:
                    return posizioneGiocatore(s);
                case TipoRisposta.TurnoGiocatore:
                    return turnoGiocatore(s);
                case TipoRisposta.PozzettoPreso:
                    return pozzettoPreso(s);
                case TipoRisposta.CombinazioneCreata:
                    return combinazioneCreata(s);
                case TipoRisposta.CartaCombinazione:
                    return aggiungiCartaInCombinazione(s);
                case TipoRisposta.CartaScartata:
                    return cartaScartata(s);
                case TipoRisposta.ScartiPescati:
                    return scartiPresi(s);
                case TipoRisposta.NumeroGiocatori:
                    return game.ComunicazioniInizioPartita("Numero giocatori: " + s[1], false);
                case TipoRisposta.OK:
                    return game.ComunicazioniInizioPartita("In attesa dei giocatori", false);
                case TipoRisposta.AvvioPartita:
                    return avvioPartita(s);
                case TipoRisposta.AccessoAnomalo:
                    Loom.QueueOnMainThread(() =>
                    {
                        Analytics.Evento("Burraco", "Partite", "Errore", "AccessoAnomalo");
                        game.errore();
                        game.partitaTerminata.SetActive(true);
                    });
                    return true;
                case TipoRisposta.ErroreInterno:
                    Loom.QueueOnMainThread(() =>
                    {
                        Analytics.Evento("Burraco", "Partite", "Errore", "ErroreInterno");
                        game.errore();
                        game.partitaTerminata.SetActive(true);
                    });
                    return true;
                case TipoRisposta.FinePartita:
                    return finePartita(s);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Turns a server seat into a seat relative to the local player, wrapping modulo 4. Callers
        /// use p % 2 as the team and p / 2 as the player. E.g. with posizioneAttivo 3, seat 1 gives
        /// -2 + 4 = 2, which is team 0, player 1 (the teammate); seat 0 gives 1, which is team 1,
        /// player 0.
        /// </summary>
        int getPosizione(int p)
        {
            int i = p - game.posizioneAttivo;
            
            if (i < 0)
            {
                i = 4 + i;
            }
            return i;
        }

        bool finePartita(string[] s)
        {
            // Set on the reader thread before queuing, so a stream end that follows is not
            // reported as an error.
            game.isPartitaTerminata = true;
            Loom.QueueOnMainThread(() =>
            {
                int punteggio1 = int.Parse(s[1]);
                int punteggio2 = int.Parse(s[2]);
                //Squadra che ha chiuso
                int chiusuraSq1 = 0;

                // The closing team is taken to be the opponents if either opponent holds the turn
                // when the match ends.
                if (game.squadre[1].giocatori[0].mioTurno || game.squadre[1].giocatori[1].mioTurno)
                {
                    chiusuraSq1 = 1;
                }

                // Server score 1 belongs to seats 0 and 2. It is swapped when the local player
                // sits on 1 or 3, so the local team's score is always passed first.
                if (game.posizioneAttivo == 0 || game.posizioneAttivo == 2)
                {
                    game.ChiudiPartita(punteggio1, punteggio2, chiusuraSq1);
                }
                else 
                {
                    game.ChiudiPartita(punteggio2, punteggio1, chiusuraSq1);
                }
            });
            return true;
        }

        bool scartiPresi(string[] s)
        {
            int p = int.Parse(s[1]);
            // Moves sent by the local seat are skipped, so only other players' moves are replayed
            // here. The same check appears in the discard and combination handlers.
            if (p != game.posizioneAttivo)
            {
                p = getPosizione(p);
                int squadra = p % 2;
                int gio = p / 2;
                try
                {
                    Loom.QueueOnMainThread(() =>
                    {
                        game.SuonoCartaTavolo.Play();
                        game.monteScarti.GetMontescarti(game.squadre[squadra].giocatori[gio]);
                    });
                }
                catch (System.Exception e)
                {
                    Debug.Log("Errore:" + e.Message);
                }
            }
            return true;
        }

        bool cartaScartata(string[] s)
        {
            int p = int.Parse(s[1]);
            if (p != game.posizioneAttivo)
            {
                // Fields: s[1] seat, s[2] card number, s[3] suit as the Semi integer.
                Semi seme = (Semi)(int.Parse(s[3]));
                int numero = int.Parse(s[2]);
                p = getPosizione(p);
                int squadra = p % 2;
                int gio = p / 2;
                // With focus the card is animated to the pile and inserted on completion; without
                // focus it is placed and inserted at once.
                if (game.focus)
                {
                    Loom.QueueOnMainThread(() =>
                    {
                        Carta c = InstanziaCarta(numero, seme, game.squadre[squadra].giocatori[gio]);
                        game.SuonoCartaTavolo.Play();
                        game.squadre[squadra].giocatori[gio].Scarta(c);
                        c.MoveTo(iTween.Hash("position", game.monteScarti.posizioneProssima, "time", 1, "oncomplete", "fineAnimazioneScarto", "oncompletetarget", game.gameObject, "oncompleteparams", c));
                    });
                }
                else
                {
                    Loom.QueueOnMainThread(() =>
                    {
                        Carta c = InstanziaCarta(numero, seme, game.squadre[squadra].giocatori[gio]);
                        game.squadre[squadra].giocatori[gio].Scarta(c);
                        c.transform.position = game.monteScarti.posizioneProssima;
                        game.monteScarti.InsertCarta(c);
                        c.gameObject.SetActive(true);
                    });
                }
            }
            return true;
        }

        /// <summary>
        /// Player data comes in groups of six fields starting at s[1], one group per server seat in
        /// seat order, so group k belongs to seat k.
        /// </summary>
        bool avvioPartita(string[] s)
        {
            Loom.QueueOnMainThread(() =>
            {
                int giocatore = 0;
                for(int i = 1; i < s.Length; i+=6){
                    int p = getPosizione(giocatore);
                    int gio = p / 2;
                    int squadra = p % 2;
                    game.squadre[squadra].giocatori[gio].SetInfoGiocatore(s[i],int.Parse(s[i+1]),int.Parse(s[i+2]),s[i+3],int.Parse(s[i+4]),s[i+5]);
                    giocatore++;
                }
                // The local entry is renamed "Tu" and keeps the stats just assigned to it.
                game.squadre[0].giocatori[0].SetInfoGiocatore("Tu", game.squadre[0].giocatori[0].giocate, game.squadre[0].giocatori[0].vinte, game.squadre[0].giocatori[0].punti, game.squadre[0].giocatori[0].stellaApplicata, game.squadre[0].giocatori[0].data);
            });

            Analytics.Evento("Burraco", "Partite", "Avvio", "4Giocatori");
            return game.ChiudiFinestraInizioPartita();
        }

        bool aggiungiCartaInCombinazione(string[] s)
        {
            int p = int.Parse(s[1]);

            if (p != game.posizioneAttivo)
            {
                p = getPosizione(p);
                int sq = p % 2;
                int g = p / 2;
                // Fields: s[2] number, s[3] suit, s[4] index in the team's combination list, s[5]
                // the position set on that combination before the insert.
                int num = int.Parse(s[2]);

                Semi seme = (Semi)(int.Parse(s[3]));
                int indice = int.Parse(s[4]);
                Loom.QueueOnMainThread(() =>
                {
                    Carta c = InstanziaCarta(num, seme, game.squadre[sq].giocatori[g]);
                    c.trascinabile = false;
                    game.squadre[sq].combinazioni[indice].nextPos = int.Parse(s[5]);
                    game.squadre[sq].combinazioni[indice].InsertCarta(c);
                    game.squadre[sq].giocatori[g].Scarta(c);
                });

            }

            return true;
        }

        bool combinazioneCreata(string[] s)
        {
            int p = int.Parse(s[1]);

            if (p != game.posizioneAttivo)
            {

                List<Carta> carte = new List<Carta>();
                p = getPosizione(p);
                int sq = p % 2;
                int g = p / 2;
                Loom.QueueOnMainThread(() =>
                {
                    // Reads three cards as number/suit pairs at s[2]/s[3], s[4]/s[5] and
                    // s[6]/s[7].
                    for (int i = 2; i < 7; i += 2)
                    {
                        Semi seme = (Semi)(int.Parse(s[i + 1]));
                        int num = int.Parse(s[i]);
                        Carta c = InstanziaCarta(num, seme, game.squadre[sq].giocatori[g]);
                        c.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
                        carte.Add(c);
                        game.squadre[sq].giocatori[g].Scarta(c);

                    }
                    game.squadre[sq].NuovaCombinazione(carte);
                    int lastPos = game.squadre[sq].combinazioni.Count - 1;
                    // Opponents' new combinations go to the World layer; the local team's stay on
                    // their own layer.
                    if (sq != 0)
                    {
                        game.squadre[sq].combinazioni[lastPos].gameObject.layer = (int)LayerNum.World;
                    }
                });
            }

            return true;
        }

        bool pozzettoPreso(string[] s)
        {
            Loom.QueueOnMainThread(() =>
            {

                // The first pozzetto is rotated before it is dealt.
                if (game.pozzettoPrendere == 0)
                {
                    game.pozzi[game.pozzettoPrendere].transform.Rotate(new Vector3(0, 0, -90));
                }

                // A longer message carries the local player's cards as number/suit pairs from
                // s[1]. A two-field message only gives the taker's seat, and that player gets 11
                // placeholder cards with number 0.
                if (s.Length > 2)
                {
                    Debug.Log("Pozzetto Per me");
                    for (int i = 1; i < s.Length; i += 2)
                    {
                        Semi seme = (Semi)(int.Parse(s[i + 1]));
                        int num = int.Parse(s[i]);
                        game.pozzi[game.pozzettoPrendere].Distribuisci(game.squadre[0].giocatori[0], seme, num);
                    }
                    game.squadre[0].pozzetto = true;

                }
                else
                {
                    int p = int.Parse(s[1]);
                    p = getPosizione(p);
                    int sq = p % 2;
                    int g = p / 2;
                    for (int i = 0; i < 11; i++)
                    {
                        game.pozzi[game.pozzettoPrendere].Distribuisci(game.squadre[sq].giocatori[g], Semi.Fiori, 0);
                    }
                    game.squadre[sq].pozzetto = true;

                }

                // The counter advances after each take, so the next take deals from the next
                // pozzetto in pozzi.
                game.pozzettoPrendere++;
            });
            return true;
        }

        bool cartaAttivo(string[] s)
        {
            // The drawn card is dealt only if the local player has not drawn yet this turn.
            if (!game.pescato)
            {

                Semi seme = (Semi)(int.Parse(s[2]));
                int numero = int.Parse(s[1]);
                Loom.QueueOnMainThread(() =>
                {
                    game.mazzo.Distribuisci(game.squadre[0].giocatori[0], seme, numero);
                });
            }

            return true;
        }

        public bool cartaPassivo(string[] s)
        {
            int p = int.Parse(s[1]);
            p = getPosizione(p);
            int squadra = p % 2;
            int gio = p / 2;
            Loom.QueueOnMainThread(() =>
            {
                // Other players' cards are dealt as placeholders with number 0, so they carry no
                // real card value.
                game.mazzo.Distribuisci(game.squadre[squadra].giocatori[gio], Semi.Cuori, 0);
            });
            return true;
        }

        public bool posizioneGiocatore(string[] s)
        {
            int p = int.Parse(s[1]);
            game.posizioneAttivo = p;
            return true;
        }

        public bool turnoGiocatore(string[] s)
        {
            int giocatore = int.Parse(s[1]);

            Loom.QueueOnMainThread(() =>
            {
                // All four turn markers are cleared before one is set, so only one seat shows the
                // turn.
                game.squadre[0].giocatori[0].Turno(false);
                game.squadre[0].giocatori[1].Turno(false);
                game.squadre[1].giocatori[0].Turno(false);
                game.squadre[1].giocatori[1].Turno(false);
                if (giocatore == game.posizioneAttivo)
                {
                    game.squadre[0].giocatori[0].Turno(true);
                    // On the local turn, s[2] and s[3] give the number and suit of the next deck
                    // card, which are stored on the deck for the next draw.
                    int p = int.Parse(s[2]);
                    Semi seme = (Semi)(int.Parse(s[3]));
                    game.mazzo.seme_prossima = seme;
                    game.mazzo.numero_prossima = p;
                    game.turnoGiocatore = true;
                    game.pescato = false;
                    game.SuonoTurno.Play();
                    PulsanteCala.reset();
                }
                else
                {
                    giocatore = getPosizione(giocatore);
                    int squadra = giocatore % 2;
                    int gio = giocatore / 2;
                    game.squadre[squadra].giocatori[gio].Turno(true);
                    game.turnoGiocatore = false;
                    game.pescato = false;
                }
            });

            return true;
        }

        /// <summary>
        /// Failures while closing are ignored, including streams that were never opened because the
        /// connect failed.
        /// </summary>
        public void chiudi()
        {
            try
            {
                input.Close();
                output.Close();
                client.Close();
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Builds the request as the type string followed by each argument with a '#' in front,
        /// e.g. type, "a", "b" gives type#a#b.
        /// </summary>
        public void Invia(TipoRichiesta t, params string[] ss)
        {
            string s = TipoRichiestaMethods.getString(t);
            foreach (string a in ss)
            {
                s += "#" + a;
            }
            Invia(s);
        }

        /// <summary>
        /// Each request is one line flushed right away. A write failure closes the connection and
        /// shows the connection panel.
        /// </summary>
        void Invia(string s)
        {
            try
            {
                Debug.Log(s);
                output.WriteLine(s);
                output.Flush();
            }
            catch 
            {
                this.chiudi();
                Loom.QueueOnMainThread(() =>
                {
                    game.noConnessione.SetActive(true);
                    game.errore();
                });
                
            }
        }

        /// <summary>
        /// The new card starts at the player's position and rotation, so moves and animations
        /// appear to leave from that seat.
        /// </summary>
        Carta InstanziaCarta(int num, Semi seme, Giocatore g)
        {
            Carta carta = Instantiate(game.prefabCarta);
            carta.seme = seme;
            carta.numero = num;
            carta.transform.position = g.transform.position;
            carta.transform.rotation = g.transform.rotation;
            return carta;
        }
    }
}
