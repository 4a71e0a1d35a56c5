// Stand-in for the game's web endpoints (login, registration, score and star updates, leaderboard, prize, analytics),
// HTTP/1.1 in origin or proxy form, routed by path whatever the host; users live in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

static class Web {
    class Utente {
        public int id;
        public string email, password, nome, cognome, nascita, iscrizione, session, json, social;
        public int sesso, esperienza, punti, generale, vinte, giocate, stella = -1;
        public string comprate = "", trofei = "";
        public double ultimoAccesso, ultimoPremio;
    }

    static List<Utente> utenti = new List<Utente>();
    static Utente ultimoSito;
    static JsonSerializerOptions opzioni = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static byte[] gif = Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACH5BAEAAAAALAAAAAABAAEAAAICRAEAOw==");
    static byte[] jpg = Convert.FromBase64String("/9j/2wBDAAEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQH/wAALCAAIAAgBAREA/8QAFAABAAAAAAAAAAAAAAAAAAAAAP/EABQQAQAAAAAAAAAAAAAAAAAAAAD/2gAIAQEAAD8AP//Z");

    public static void Servi(TcpClient client) {
        NetworkStream rete = client.GetStream();
        MemoryStream buf = new MemoryStream();
        byte[] tmp = new byte[8192];
        int fine;
        while ((fine = Latin1(buf.ToArray()).IndexOf("\r\n\r\n")) < 0) {
            int r = rete.Read(tmp, 0, tmp.Length);
            if (r == 0) return;
            buf.Write(tmp, 0, r);
        }
        string[] righe = Latin1(buf.ToArray()).Substring(0, fine).Split("\r\n");
        Dictionary<string, string> intestazioni = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (string h in righe.Skip(1)) {
            int i = h.IndexOf(':');
            if (i > 0) intestazioni[h.Substring(0, i).Trim()] = h.Substring(i + 1).Trim();
        }
        string v;
        int lunghezza = intestazioni.TryGetValue("Content-Length", out v) ? int.Parse(v) : 0;
        if (intestazioni.TryGetValue("Expect", out v) && v.ToLower() == "100-continue") rete.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
        while (buf.Length < fine + 4 + lunghezza) {
            int r = rete.Read(tmp, 0, tmp.Length);
            if (r == 0) break;
            buf.Write(tmp, 0, r);
        }
        string corpo = Latin1(buf.ToArray()).Substring(fine + 4);

        string[] richiesta = righe[0].Split(' ');
        string url = richiesta.Length > 1 ? richiesta[1] : "/";
        int schema = url.IndexOf("://");
        if (!url.StartsWith("/") && schema >= 0) {
            int p = url.IndexOf('/', schema + 3);
            url = p < 0 ? "/" : url.Substring(p);
        }
        int q = url.IndexOf('?');
        string path = q < 0 ? url : url.Substring(0, q);
        Dictionary<string, string> campi = new Dictionary<string, string>();
        if (q >= 0) Form(url.Substring(q + 1), campi);
        campi.Remove("password"); // read from the POST body only, never from the address
        intestazioni.TryGetValue("Content-Type", out v);
        v = v ?? "";
        if (v.StartsWith("application/x-www-form-urlencoded")) Form(corpo, campi);
        if (v.StartsWith("multipart/form-data")) Multipart(corpo, "--" + v.Substring(v.IndexOf("boundary=") + 9).Trim('"'), campi);
        Console.WriteLine("http: " + richiesta[0] + " " + path);

        byte[] risposta;
        string tipo = "application/json";
        lock (utenti) {
            if (path.EndsWith("__utm.gif")) {
                Analytics(campi);
                risposta = gif;
                tipo = "image/gif";
            } else if (path.EndsWith("/premio.jpg")) {
                risposta = jpg;
                tipo = "image/jpeg";
            } else {
                object o = Json(path, campi);
                risposta = o == null ? null : JsonSerializer.SerializeToUtf8Bytes(o, opzioni);
            }
        }
        string stato = "200 OK";
        if (risposta == null) {
            stato = "404 Not Found";
            tipo = "text/plain";
            risposta = Encoding.ASCII.GetBytes("not found");
        }
        rete.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + stato + "\r\nContent-Type: " + tipo + "\r\nContent-Length: " + risposta.Length + "\r\nConnection: close\r\n\r\n"));
        rete.Write(risposta);
        rete.Flush();
        client.Client.Shutdown(SocketShutdown.Send);
    }

    static object Json(string path, Dictionary<string, string> c) {
        Utente u;
        Dictionary<string, object> no = new Dictionary<string, object> { ["status"] = false };
        string nome = path.Substring(path.LastIndexOf('/') + 1);
        switch (nome) {
            case "Login.php":
                bool sito = !path.EndsWith("/Burraco/Login.php");
                u = utenti.FirstOrDefault(x => x.email == Campo(c, "email") && x.password == Campo(c, "password"));
                if (u == null) return no;
                Dictionary<string, object> r = Dati(u, sito);
                u.ultimoAccesso = Adesso();
                if (sito) ultimoSito = u;
                return r;
            case "Iscrizione.php":
                string email = Campo(c, "email");
                if (email == "" || Campo(c, "password") == "" || utenti.Any(x => x.email == email)) return no;
                u = new Utente {
                    id = utenti.Count + 1, email = email, password = Campo(c, "password"), nome = Campo(c, "nome"),
                    cognome = Campo(c, "cognome"), nascita = Campo(c, "data_nascita"), sesso = Numero(c, "sesso"),
                    json = Campo(c, "json"), social = Campo(c, "social"), session = Guid.NewGuid().ToString("N"),
                    iscrizione = DateTime.Now.ToString("dd/MM/yyyy"), ultimoAccesso = Adesso()
                };
                utenti.Add(u);
                Console.WriteLine("http: registered " + email + (u.social == "" ? "" : " via " + u.social));
                return Dati(u, true);
            case "JsonUpdatePunti.php":
                u = utenti.FirstOrDefault(x => x.id.ToString() == Campo(c, "id"));
                if (u == null) return no;
                u.esperienza += Numero(c, "esperienza");
                if (c.ContainsKey("stella")) u.stella = Numero(c, "stella");
                if (c.ContainsKey("stella_compra")) u.comprate += (u.comprate == "" ? "" : ",") + Campo(c, "stella_compra");
                if (c.ContainsKey("punti")) {
                    u.punti += Numero(c, "punti");
                    u.giocate++;
                    u.vinte += Numero(c, "vinte");
                }
                if (c.ContainsKey("trofei")) u.trofei = Campo(c, "trofei");
                return Dati(u, false);
            case "JsonClassificaBurraco.php":
                List<Utente> ordine = utenti.OrderByDescending(x => x.punti).ThenBy(x => x.id).ToList();
                u = utenti.FirstOrDefault(x => x.id.ToString() == Campo(c, "id"));
                return new Dictionary<string, object> {
                    ["classifica"] = ordine.Take(10).Select(x => Riga(x, ordine)).ToList(),
                    ["utente"] = u == null ? new Dictionary<string, object> { ["Posizione"] = 0, ["utente"] = "Tu", ["Punti"] = -1, ["id"] = "" } : Riga(u, ordine)
                };
            case "Integrita.php":
                if (ultimoSito == null) return no;
                ultimoSito.generale = Numero(c, "punti");
                return new Dictionary<string, object> { ["status"] = true, ["punti"] = ultimoSito.generale };
            case "PremioGenerale.php":
                u = utenti.FirstOrDefault(x => x.session == Campo(c, "session"));
                if (u == null) return no;
                u.ultimoPremio = Adesso();
                string link = "http://www.jalvonex.it/premio/" + u.id + "/";
                return new Dictionary<string, object> {
                    ["status"] = true, ["id"] = u.id, ["link"] = link + "web", ["link_iphone"] = link + "iphone",
                    ["link_android"] = link + "android", ["link_windows"] = link + "windows",
                    ["path"] = "PremiGenerale/premio.jpg", ["punti"] = 100
                };
        }
        return null;
    }

    // A user as the callers read it: Login.sito's and Iscrizione's (id a number, general points) or the game's login (id a string, victory points).
    static Dictionary<string, object> Dati(Utente u, bool sito) {
        return new Dictionary<string, object> {
            ["status"] = true, ["id"] = sito ? u.id : u.id.ToString(), ["email"] = u.email, ["password"] = u.password,
            ["session"] = u.session, ["nome"] = u.nome, ["cognome"] = u.cognome, ["sesso"] = u.sesso,
            ["data_nascita"] = u.nascita, ["data_iscrizione"] = u.iscrizione, ["data"] = u.iscrizione,
            ["punti"] = sito ? u.generale : u.punti, ["giocate"] = u.giocate, ["vinte"] = u.vinte,
            ["punti_esperienza"] = u.esperienza, ["stella"] = u.stella, ["stelle_comprate"] = u.comprate,
            ["trofei"] = u.trofei, ["ultimo_accesso"] = u.ultimoAccesso, ["ultimo_premio"] = u.ultimoPremio
        };
    }

    static Dictionary<string, object> Riga(Utente u, List<Utente> ordine) {
        return new Dictionary<string, object> {
            ["Posizione"] = ordine.IndexOf(u) + 1, ["utente"] = u.nome != "" ? u.nome : u.email.Split('@')[0],
            ["Punti"] = u.punti, ["id"] = u.id.ToString()
        };
    }

    // The analytics hit: its page and, for an event, utme = 5(category*action*label)(value).
    static void Analytics(Dictionary<string, string> c) {
        string[] e = Campo(c, "utme").Split('(', ')')[1..].FirstOrDefault()?.Split('*') ?? new string[0];
        Console.WriteLine("analytics: page=" + Campo(c, "utmp") + " category=" + e.ElementAtOrDefault(0) + " action=" + e.ElementAtOrDefault(1) + " label=" + e.ElementAtOrDefault(2));
    }

    static void Form(string s, Dictionary<string, string> campi) {
        foreach (string coppia in s.Split('&')) {
            string[] kv = coppia.Split('=', 2);
            if (kv[0] != "") campi[Decodifica(kv[0])] = kv.Length > 1 ? Decodifica(kv[1]) : "";
        }
    }

    static void Multipart(string corpo, string confine, Dictionary<string, string> campi) {
        foreach (string parte in corpo.Split(confine)) {
            int i = parte.IndexOf("\r\n\r\n");
            int n = parte.IndexOf("name=\"");
            if (i < 0 || n < 0 || n > i) continue;
            string nome = parte.Substring(n + 6, parte.IndexOf('"', n + 6) - n - 6);
            string valore = parte.Substring(i + 4);
            if (valore.EndsWith("\r\n")) valore = valore.Substring(0, valore.Length - 2);
            campi[nome] = Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(valore));
        }
    }

    static string Decodifica(string s) {
        return WebUtility.UrlDecode(s);
    }

    static string Latin1(byte[] b) {
        return Encoding.Latin1.GetString(b);
    }

    static string Campo(Dictionary<string, string> c, string k) {
        string v;
        return c.TryGetValue(k, out v) ? v : "";
    }

    static int Numero(Dictionary<string, string> c, string k) {
        int v;
        int.TryParse(Campo(c, k), out v);
        return v;
    }

    static double Adesso() {
        return Math.Floor((DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds);
    }
}
