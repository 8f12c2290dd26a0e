// Stand-in for the game's server (the real server is not available): UDP ports and lifetime.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Serveur
{
	public partial class ServeurJeu : IDisposable
	{
		private readonly int portBase;
		private readonly int portHttp;

		// One lock over all the data below
		private readonly object verrou = new object();
		private readonly List<Village> villages = new List<Village>();
		private readonly Random hasard = new Random();
		private int prochainId = 1;
		private int guerre;

		private readonly List<Socket> sockets = new List<Socket>();
		private readonly List<Thread> fils = new List<Thread>();
		private ServeurHttp http;
		private volatile bool arret;

		public ServeurJeu(int portBase, int portHttp)
		{
			this.portBase = portBase;
			this.portHttp = portHttp;
		}

		// Opens UDP ports portBase+0..+9 (not +8) and the HTTP port if not 0
		public void Demarrer()
		{
			if (sockets.Count > 0)
				throw new InvalidOperationException("Serveur deja demarre");
			arret = false;
			for (int decalage = 0; decalage <= 9; decalage++)
			{
				if (decalage == 8)
					continue; // +8 is unused
				Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				sockets.Add(socket);
				socket.Bind(new IPEndPoint(IPAddress.Loopback, portBase + decalage));
				int d = decalage;
				Thread fil = new Thread(() => Ecouter(socket, d)) { IsBackground = true, Name = "UDP +" + d };
				fils.Add(fil);
				fil.Start();
			}
			if (portHttp != 0)
			{
				http = new ServeurHttp(portHttp);
				http.Demarrer();
			}
		}

		// Closes the sockets and waits for the threads; the data is kept
		public void Arreter()
		{
			arret = true;
			foreach (Socket socket in sockets)
				socket.Close();
			foreach (Thread fil in fils)
				fil.Join(2000);
			sockets.Clear();
			fils.Clear();
			http?.Arreter();
			http = null;
		}

		public void Dispose() => Arreter();

		// One datagram in, one datagram out, until the socket is closed
		private void Ecouter(Socket socket, int decalage)
		{
			byte[] tampon = new byte[65536];
			while (!arret)
			{
				try
				{
					EndPoint expediteur = new IPEndPoint(IPAddress.Any, 0);
					int recus = socket.ReceiveFrom(tampon, ref expediteur);
					string requete = Encoding.UTF8.GetString(tampon, 0, recus);
					Journal("UDP +" + decalage + " <- " + requete);
					string reponse;
					lock (verrou)
						reponse = Traiter(decalage, requete);
					Journal("UDP +" + decalage + " -> " + reponse);
					socket.SendTo(Encoding.UTF8.GetBytes(reponse), expediteur);
				}
				catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
				{
					// closed by Arreter (the loop ends), or an ICMP error reported on the socket
				}
			}
		}

		// Where each request is printed.
		public static System.IO.TextWriter journal = Console.Out;

		internal static void Journal(string ligne)
		{
			if (ligne.Length > 200)
				ligne = ligne.Substring(0, 200) + "...";
			lock (journal)
				journal.WriteLine(ligne);
		}
	}
}
