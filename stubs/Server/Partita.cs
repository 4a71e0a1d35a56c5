// Stand-in for the game's TCP server: one match of the connected player with three seats played here.
// Lines of '#'-separated fields; a card is number (1-13, 14 joker) and suit (Semi: 0 Cuori, 1 Quadri, 2 Picche, 3 Fiori).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Carta = (int n, int s);

class Partita {
    static readonly string[] nomi = { "Anna", "Bruno" };

    TcpClient client;
    StreamWriter output;
    int delay;
    Random rnd;
    string[] login;
    int seat = -1;
    int turno;
    bool pescato;
    bool finita;
    List<Carta> mazzo = new List<Carta>();
    List<Carta> scarti = new List<Carta>();
    List<Carta>[] mani = { new List<Carta>(), new List<Carta>(), new List<Carta>(), new List<Carta>() };
    List<List<Carta>>[] combi = { new List<List<Carta>>(), new List<List<Carta>>() };
    List<List<Carta>> pozzi = new List<List<Carta>>();
    bool[] pozzetto = new bool[2];

    public Partita(TcpClient c, int d, Random r) {
        client = c;
        delay = d;
        rnd = r;
        output = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { NewLine = "\n" };
    }

    public void Run() {
        StreamReader input = new StreamReader(client.GetStream(), Encoding.UTF8);
        string l;
        while (!finita && (l = input.ReadLine()) != null) {
            Console.WriteLine("tcp< " + l);
            string[] f = l.Split('#');
            if (login == null && f[0] != "LU") {
                Invia("AA");
                continue;
            }
            bool ok;
            try {
                ok = Applica(f);
            } catch (FormatException) {
                ok = false;
            } catch (IndexOutOfRangeException) {
                ok = false;
            }
            if (!ok) Invia("EI");
        }
        client.Client.Shutdown(SocketShutdown.Send);
    }

    bool Applica(string[] f) {
        switch (f[0]) {
            case "LU":
                if (f.Length < 7 || login != null) return false;
                login = f;
                Invia("OK");
                return true;
            case "PP":
                if (seat >= 0) return false;
                Avvia();
                return true;
            case "PC": case "PS": case "SC": case "CC": case "AC":
                break;
            default:
                return true;
        }
        if (seat < 0 || turno != seat) return false;
        List<Carta> mano = mani[seat];
        List<List<Carta>> nostre = combi[seat % 2];
        Carta c;
        switch (f[0]) {
            case "PC":
                if (pescato) return false;
                pescato = true;
                mano.Add(Pesca());
                return true;
            case "PS":
                if (pescato || scarti.Count == 0) return false;
                pescato = true;
                mano.AddRange(scarti);
                scarti.Clear();
                return true;
            case "SC":
                c = Leggi(f, 1);
                if (!pescato || !mano.Remove(c)) return false;
                scarti.Add(c);
                if (mano.Count == 0 && Vuota(seat)) return true;
                turno = (seat + 1) % 4;
                Gira();
                return true;
            case "CC":
                List<Carta> carte = new List<Carta> { Leggi(f, 1), Leggi(f, 3), Leggi(f, 5) };
                if (!Togli(mano, carte)) return false;
                nostre.Add(carte);
                break;
            default:
                c = Leggi(f, 1);
                int i = int.Parse(f[3]), pos;
                if (i < 0 || i >= nostre.Count || !mano.Remove(c)) return false;
                if (!int.TryParse(f[4], out pos)) pos = nostre[i].Count;
                nostre[i].Insert(Math.Clamp(pos, 0, nostre[i].Count), c);
                break;
        }
        if (mano.Count == 0) Vuota(seat);
        return true;
    }

    // After the client's PP: the seats fill, the client's seat, the players, the deal, the first turns.
    void Avvia() {
        for (int i = 1; i <= 4; i++) {
            Pausa();
            Invia("NG#" + i);
        }
        seat = rnd.Next(4);
        Invia("PG#" + seat);
        string ap = "AP";
        for (int g = 0, b = 0; g < 4; g++) {
            if (g == seat) {
                ap += "#" + string.Join("#", login, 1, 6);
            } else if (b == 2) {
                // The third seat has no account: the values Game sends when nothing is stored.
                ap += "#anonimo#-1#0#0#-1#00/00/0000";
            } else {
                ap += "#" + nomi[b] + "#" + (30 + 45 * b) + "#" + (12 + 20 * b) + "#" + (150 + 210 * b) + "#" + (b - 1) + "#0" + (b + 1) + "/0" + (3 * b + 2) + "/201" + (3 + b);
                b++;
            }
        }
        Invia(ap);
        for (int v = 0; v < 2; v++)
            for (int s = 0; s < 4; s++)
                for (int n = 1; n <= 13; n++)
                    mazzo.Add((n, s));
        for (int s = 0; s < 4; s++) mazzo.Add((14, s));
        for (int i = mazzo.Count - 1; i > 0; i--) {
            int j = rnd.Next(i + 1);
            (mazzo[i], mazzo[j]) = (mazzo[j], mazzo[i]);
        }
        for (int i = 0; i < 11; i++) {
            for (int g = 0; g < 4; g++) {
                Carta c = Pesca();
                mani[g].Add(c);
                Invia(g == seat ? "CA#" + c.n + "#" + c.s : "CP#" + g);
            }
        }
        for (int p = 0; p < 2; p++) pozzi.Add(mazzo.GetRange(mazzo.Count - 11 * (p + 1), 11));
        mazzo.RemoveRange(mazzo.Count - 22, 22);
        for (int i = 0; i < 5; i++) Pausa();
        turno = 0;
        Gira();
    }

    // Plays the seats' turns from turno on, up to the client's turn (announcing the next card) or the end.
    void Gira() {
        while (true) {
            if (mazzo.Count == 0) {
                Fine();
                return;
            }
            if (turno == seat) {
                pescato = false;
                Invia("TG#" + seat + "#" + mazzo[^1].n + "#" + mazzo[^1].s);
                return;
            }
            Invia("TG#" + turno);
            if (Gioca(turno)) return;
            turno = (turno + 1) % 4;
        }
    }

    // One turn of a seat played here; true when it ended the match.
    bool Gioca(int g) {
        List<Carta> mano = mani[g];
        List<List<Carta>> nostre = combi[g % 2];
        Pausa();
        Carta top = scarti.Count > 0 ? scarti[^1] : (0, 0);
        if (Naturale(top) && mano.Count(c => c.n == top.n) >= 2) {
            mano.AddRange(scarti);
            scarti.Clear();
            Invia("SP#" + g);
        } else {
            mano.Add(Pesca());
            Invia("CP#" + g);
        }
        foreach (int n in mano.Where(Naturale).GroupBy(c => c.n).Where(x => x.Count() >= 3).Select(x => x.Key).ToList()) {
            if (mano.Count - 3 < Resta(g)) break;
            List<Carta> carte = mano.Where(c => c.n == n).Take(3).ToList();
            Togli(mano, carte);
            nostre.Add(carte);
            Pausa();
            Invia("CC#" + g + string.Concat(carte.Select(c => "#" + c.n + "#" + c.s)));
        }
        for (int i = 0; i < nostre.Count; i++) {
            int n = Tris(nostre[i]);
            foreach (Carta c in mano.Where(c => c.n == n && n > 0).ToList()) {
                if (mano.Count - 1 < Resta(g)) break;
                mano.Remove(c);
                nostre[i].Add(c);
                Pausa();
                Invia("AC#" + g + "#" + c.n + "#" + c.s + "#" + i + "#" + (nostre[i].Count - 1));
            }
        }
        Carta sc = mano.OrderBy(c => c.n == 14).ThenBy(c => c.n == 2).ThenBy(c => mano.Count(d => d.n == c.n)).ThenByDescending(Punti).First();
        mano.Remove(sc);
        scarti.Add(sc);
        Pausa();
        Invia("CS#" + g + "#" + sc.n + "#" + sc.s);
        return mano.Count == 0 && Vuota(g);
    }

    // Cards a seat keeps after laying: one to discard, two while its team has the pozzetto and no burraco.
    int Resta(int g) {
        return pozzetto[g % 2] && !Burraco(g % 2) ? 2 : 1;
    }

    // A hand emptied: the team takes its pozzetto, or closes the match when it has it and a burraco; true when it closed.
    bool Vuota(int g) {
        int t = g % 2;
        if (!pozzetto[t]) {
            pozzetto[t] = true;
            List<Carta> p = pozzi[0];
            pozzi.RemoveAt(0);
            mani[g].AddRange(p);
            Invia(g == seat ? "PP" + string.Concat(p.Select(c => "#" + c.n + "#" + c.s)) : "PP#" + g);
            return false;
        }
        if (!Burraco(t)) return false;
        Fine();
        return true;
    }

    void Fine() {
        Invia("PT#" + (mani[0].Sum(Punti) + mani[2].Sum(Punti)) + "#" + (mani[1].Sum(Punti) + mani[3].Sum(Punti)));
        finita = true;
    }

    bool Burraco(int t) {
        return combi[t].Any(m => m.Count >= 7);
    }

    // The number of a set (all its natural cards equal), 0 for a run.
    static int Tris(List<Carta> m) {
        List<int> n = m.Where(Naturale).Select(c => c.n).Distinct().ToList();
        return n.Count == 1 && m.Count(Naturale) >= 2 ? n[0] : 0;
    }

    static bool Naturale(Carta c) {
        return c.n != 2 && c.n != 14 && c.n != 0;
    }

    static int Punti(Carta c) {
        return c.n == 14 ? 30 : c.n == 2 ? 20 : c.n == 1 ? 15 : c.n >= 8 ? 10 : 5;
    }

    static Carta Leggi(string[] f, int i) {
        return (int.Parse(f[i]), int.Parse(f[i + 1]));
    }

    static bool Togli(List<Carta> mano, List<Carta> carte) {
        List<Carta> resto = new List<Carta>(mano);
        foreach (Carta c in carte)
            if (!resto.Remove(c)) return false;
        mano.Clear();
        mano.AddRange(resto);
        return true;
    }

    Carta Pesca() {
        Carta c = mazzo[^1];
        mazzo.RemoveAt(mazzo.Count - 1);
        return c;
    }

    void Pausa() {
        if (delay > 0) Thread.Sleep(delay);
    }

    void Invia(string s) {
        Console.WriteLine("tcp> " + s);
        output.WriteLine(s);
        output.Flush();
    }
}
