// Stand-in for the game's TCP server and its web endpoints: one program serving both on 127.0.0.1.
// Options: --tcp PORT (60000) --http PORT (8080) --delay MS (300, pause between the seats' moves) --seed N (0: random deal).
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class Server {
    public class Host : IDisposable {
        public int TcpPort;
        public int HttpPort;
        internal TcpListener tcp;
        internal TcpListener http;
        internal List<TcpClient> aperti = new List<TcpClient>();

        public void Stop() {
            tcp.Stop();
            http.Stop();
            lock (aperti) {
                foreach (TcpClient c in aperti) c.Close();
                aperti.Clear();
            }
        }

        public void Dispose() {
            Stop();
        }
    }

    public static Host Start(int tcpPort, int httpPort, int delay = 300, int seed = 0) {
        Host h = new Host();
        h.tcp = new TcpListener(IPAddress.Loopback, tcpPort);
        h.http = new TcpListener(IPAddress.Loopback, httpPort);
        h.tcp.Start();
        h.http.Start();
        h.TcpPort = ((IPEndPoint)h.tcp.LocalEndpoint).Port;
        h.HttpPort = ((IPEndPoint)h.http.LocalEndpoint).Port;
        Ascolta(h, h.tcp, c => new Partita(c, delay, seed == 0 ? new Random() : new Random(seed)).Run());
        Ascolta(h, h.http, Web.Servi);
        Console.WriteLine("server: tcp 127.0.0.1:" + h.TcpPort + ", http 127.0.0.1:" + h.HttpPort);
        return h;
    }

    static void Ascolta(Host h, TcpListener l, Action<TcpClient> servi) {
        new Thread(() => {
            try {
                while (true) {
                    TcpClient c = l.AcceptTcpClient();
                    lock (h.aperti) h.aperti.Add(c);
                    new Thread(() => {
                        try {
                            servi(c);
                        } catch (Exception e) {
                            Console.WriteLine("server: " + e.Message);
                        } finally {
                            c.Close();
                            lock (h.aperti) h.aperti.Remove(c);
                        }
                    }) { IsBackground = true }.Start();
                }
            } catch (Exception) {
            }
        }) { IsBackground = true }.Start();
    }

    static void Main(string[] args) {
        int tcp = 60000, http = 8080, delay = 300, seed = 0;
        for (int i = 0; i < args.Length; i += 2) {
            int v = 0;
            bool ok = i + 1 < args.Length && int.TryParse(args[i + 1], out v);
            switch (ok ? args[i] : "") {
                case "--tcp": tcp = v; break;
                case "--http": http = v; break;
                case "--delay": delay = v; break;
                case "--seed": seed = v; break;
                default:
                    Console.Error.WriteLine("options: --tcp PORT (60000) --http PORT (8080) --delay MS (300) --seed N (0: random)");
                    return;
            }
        }
        Start(tcp, http, delay, seed);
        Thread.Sleep(Timeout.Infinite);
    }
}
