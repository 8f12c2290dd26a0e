// Stand-in for the game's server (the real server is not available): minimal HTTP endpoint.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Serveur
{
	// One request per connection, any path; answers the caller's IP address as text
	internal class ServeurHttp
	{
		private readonly TcpListener ecouteur;
		private Thread fil;
		private volatile bool arret;

		public ServeurHttp(int port)
		{
			ecouteur = new TcpListener(IPAddress.Loopback, port);
		}

		public void Demarrer()
		{
			ecouteur.Start();
			fil = new Thread(Accepter) { IsBackground = true, Name = "HTTP" };
			fil.Start();
		}

		public void Arreter()
		{
			arret = true;
			ecouteur.Stop();
			fil?.Join(2000);
		}

		private void Accepter()
		{
			while (!arret)
			{
				try
				{
					using (TcpClient client = ecouteur.AcceptTcpClient())
						Servir(client);
				}
				catch (Exception e)
				{
					if (!arret)
						ServeurJeu.Journal("HTTP erreur : " + e.Message);
				}
			}
		}

		private void Servir(TcpClient client)
		{
			client.ReceiveTimeout = 5000;
			NetworkStream flux = client.GetStream();
			MemoryStream recu = new MemoryStream();
			byte[] tampon = new byte[4096];
			string entetes = null;
			int fin = -1, longueur = 0;
			// Read the headers, then Content-Length bytes of body
			while (fin < 0 || recu.Length < fin + 4 + longueur)
			{
				int n = flux.Read(tampon, 0, tampon.Length);
				if (n == 0)
					break;
				recu.Write(tampon, 0, n);
				if (fin < 0 && (fin = Encoding.Latin1.GetString(recu.GetBuffer(), 0, (int)recu.Length).IndexOf("\r\n\r\n")) >= 0)
				{
					entetes = Encoding.UTF8.GetString(recu.GetBuffer(), 0, fin);
					Match m = Regex.Match(entetes, @"(?im)^Content-Length:[ \t]*(\d+)");
					longueur = m.Success ? int.Parse(m.Groups[1].Value) : 0;
				}
			}
			if (fin < 0)
				return;
			string corps = Encoding.UTF8.GetString(recu.GetBuffer(), fin + 4, (int)Math.Min(longueur, recu.Length - fin - 4));
			string[] requete = entetes.Split("\r\n")[0].Split(' ');
			string type = Regex.Match(entetes, @"(?im)^Content-Type:[ \t]*([^\r\n]*)").Groups[1].Value;
			List<string> champs = type.Contains("multipart/form-data", StringComparison.OrdinalIgnoreCase)
				? ChampsMultipart(corps, type) : ChampsFormulaire(corps);
			ServeurJeu.Journal("HTTP " + requete[0] + " " + (requete.Length > 1 ? requete[1] : "")
				+ (champs.Count > 0 ? " : " + string.Join(", ", champs) : ""));

			string ip = ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
			byte[] reponse = Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: "
				+ Encoding.UTF8.GetByteCount(ip) + "\r\nConnection: close\r\n\r\n" + ip);
			flux.Write(reponse, 0, reponse.Length);
		}

		// application/x-www-form-urlencoded: "a=1&b=2"
		private static List<string> ChampsFormulaire(string corps)
		{
			List<string> champs = new List<string>();
			foreach (string paire in corps.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] nomValeur = paire.Split('=', 2);
				champs.Add(WebUtility.UrlDecode(nomValeur[0]) + "=" + (nomValeur.Length > 1 ? WebUtility.UrlDecode(nomValeur[1]) : ""));
			}
			return champs;
		}

		// multipart/form-data: each part's name="..." and its value
		private static List<string> ChampsMultipart(string corps, string type)
		{
			List<string> champs = new List<string>();
			Match limite = Regex.Match(type, "boundary=\"?([^\";]+)\"?");
			if (!limite.Success)
				return champs;
			foreach (string partie in corps.Split("--" + limite.Groups[1].Value))
			{
				int fin = partie.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				Match nom = fin < 0 ? Match.Empty : Regex.Match(partie.Substring(0, fin), "\\bname=\"([^\"]*)\"");
				if (nom.Success)
					champs.Add(nom.Groups[1].Value + "=" + partie.Substring(fin + 4).TrimEnd('\r', '\n'));
			}
			return champs;
		}
	}
}
