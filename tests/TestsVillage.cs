/*
 * Xunit tests that drive whole game sessions against a local ServeurJeu and assert on captured
 * screens, saved prefs and the server journal. Most tests pass a semicolon-separated command
 * script to Jouer or Partie.Commandes, where each "ecran" step adds one entry read back through
 * Ecrans in script order. Static fields of GestionInternet are set before any Partie so the client
 * reaches the test server. The last test checks the UDP and TCP client classes directly against
 * the test server and a hand-made echo listener.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Serveur;
using UnityEngine;
using Xunit;
using static Outils;

public class TestsVillage
{
	[Fact]
	public void VillageCreeChargeConstruitEntraineDemolitEtErreur()
	{
		StringWriter journal = new StringWriter();
		string d = Dossier();
		// The journal collects server log lines, later searched for entries such as "UDP +5 <- ".
		using (ServeurJeu serveur = DemarrerServeur(out int port, journal))
		{
			Jouer(d, "attendre 2", port);
			// After two seconds the folder's prefs are expected to hold a uidVillage made only of
			// 0 and 1 digits.
			Assert.Matches("uidVillage\t[01]+\n", Prefs(d));
			// Screens in order: 0 after a delete click with nothing touched, 1 after building a
			// hut at 300,300 and waiting 12 s on a peon, 2 after touching and deleting that hut.
			string sortie = Jouer(d, "attendre 1;clic Loading.loadVillage;attendre 2;clic GestionJeu.deleteBatiment;ecran;clic GestionJeu.construireHute;attendre 1;souris 300 300;attendre 1;"
				+ "clic GestionJeu.ConfirmBuild;attendre 1;clic GestionJeu.ajouterEntraintementPeon;attendre 12;ecran;toucher Hute(Clone);attendre 0.5;"
				+ "clic GestionJeu.deleteBatiment;attendre 11;ecran;touche Escape;attendre 1", port);
			var ecrans = Ecrans(sortie);
			// The first delete click, with no building chosen, is expected to print this error
			// line, not to stop the script.
			Assert.Contains("Erreur: GestionJeu.deleteBatiment: System.NullReferenceException", sortie);
			Assert.DoesNotContain("Doigt", ecrans[0]);
			Assert.Contains("Or: 450", ecrans[0]);
			Assert.Contains("Bois: 50", ecrans[0]);
			Assert.Equal(1, Nombre(ecrans[0], "VillageName"));
			Assert.Equal(1, Nombre(ecrans[0], "ButtonAttack (bloque)"));
			Assert.Equal(1, Nombre(ecrans[1], "Hute(Clone)"));
			Assert.Equal(0, Nombre(ecrans[1], "HuteTmp(Clone)"));
			Assert.Equal(1, Nombre(ecrans[1], "AOuvrier(Clone)"));
			Assert.Equal(0, Nombre(ecrans[2], "Hute(Clone)"));
			Assert.Contains("UDP +5 <- ", journal.ToString());
			Assert.Contains("UDP +4 <- ", journal.ToString());
			// Reloading the same folder must still show the trained peon.
			string ecran = Ecrans(Jouer(d, "attendre 1;clic Loading.loadVillage;attendre 2;ecran", port))[0];
			Assert.Equal(1, Nombre(ecran, "AOuvrier(Clone)"));
		}
		// A second, fresh server is started with the same player folder d, and loading is expected
		// to show an error message.
		using (ServeurJeu vide = DemarrerServeur(out int port, journal))
		{
			string ecran = Ecrans(Jouer(d, "attendre 1;clic Loading.loadVillage;attendre 2;ecran", port))[0];
			Assert.Contains("Message: Error 2-", ecran);
		}
	}

	[Fact]
	public void RaidDUnAutreJoueur()
	{
		StringWriter journal = new StringWriter();
		string defenseur = Dossier(), attaquant = Dossier();
		using (ServeurJeu serveur = DemarrerServeur(out int port, journal))
		{
			Jouer(defenseur, "attendre 2;clic Loading.loadVillage;attendre 2;clic GestionJeu.ajouterEntraintementWarrior;attendre 2", port);
			var ecrans = Ecrans(Jouer(attaquant, "attendre 2;clic Loading.loadVillage;attendre 2;ecran;clic GestionJeu.ajouterEntraintementWarrior;"
				+ "clic GestionJeu.ajouterEntraintementWarrior;attendre 3;ecran;clic GestionJeu.attackVillage;attendre 3;ecran;attendre 150;ecran;"
				+ "clic Loading.loadMenu;attendre 3;ecran;touche Escape;attendre 1;ecran", port));
			// With one warrior the attack button is still blocked (screen 0). After two more are
			// trained it is active (screen 1).
			Assert.Equal(1, Nombre(ecrans[0], "ButtonAttack (bloque)"));
			Assert.Equal(1, Nombre(ecrans[1], "ButtonAttack"));
			Assert.StartsWith("VillageEnemy", ecrans[2]);
			Assert.Contains("NomAdversaire: NO NAME", ecrans[2]);
			Assert.Contains("OrAdversaire: 450", ecrans[2]);
			Assert.Contains("UnitesAdversaire: 1", ecrans[2]);
			Assert.Equal(2, Nombre(ecrans[2], "AOrcWarrior1(Clone)"));
			// Screen 3 is taken 150 s into the raid and must show victory with the opponent at
			// zero units.
			Assert.Contains("Titre: VICTORY", ecrans[3]);
			Assert.Contains("UnitesAdversaire: 0", ecrans[3]);
			Assert.Contains("Trophees: trophy:1", ecrans[4]);
			Assert.StartsWith("Menu", ecrans[5]);
			Assert.Contains("UDP +7 <- ", journal.ToString());
			Assert.Contains("UDP +9 <- ", journal.ToString());
			// The defender's village, once reloaded, records the attack and no longer holds its
			// warrior.
			string ecran = Ecrans(Jouer(defenseur, "attendre 2;clic Loading.loadVillage;attendre 3;ecran", port))[0];
			Assert.Equal(1, Nombre(ecran, "InfoAttack"));
			Assert.Equal(0, Nombre(ecran, "AOrcWarrior1(Clone)"));
		}
	}

	[Fact]
	public void RaidContreUnBossEtDeuxPertesDansLaMemeImage()
	{
		StringWriter journal = new StringWriter();
		using (ServeurJeu serveur = DemarrerServeur(out int port, journal))
		{
			GestionInternet.adresseServeur = "127.0.0.1";
			GestionInternet.numeroPort = port;
			using (Partie defenseur = new Partie())
			{
				defenseur.Commandes("attendre 1;clic Loading.loadVillage;attendre 2");
				// Gold is overwritten between loading and the training clicks, so those clicks see
				// 2200.
				GestionJeu.ressourceOR = 2200;
				defenseur.Commandes("clic GestionJeu.ajouterEntraintementKaz;attendre 1;clic GestionJeu.ajouterEntraintementWarrior;attendre 1");
			}
			using (Partie attaquant = new Partie())
			{
				attaquant.Commandes("attendre 1;clic Loading.loadVillage;attendre 2;clic GestionJeu.ajouterEntraintementWarrior;attendre 3;clic GestionJeu.attackVillage;attendre 3");
				Assert.Equal(1, Nombre(attaquant.Ecran(), "BOrcKaz(Clone)"));
				// The defender trained a Kaz and a Warrior, so the opponent count starts at 2.
				Assert.Equal(2, GestionInternet.villageAdverseNbUnite);
				// Every Equipe2 object is hit in the same frame, so both deaths land together.
				foreach (GameObject ennemi in GameObject.FindGameObjectsWithTag("Equipe2")) ennemi.GetComponent<ControlObjHandler>().attaquer1(100000);
				// Polls in one-second steps, at most 10 times, until the journal holds two "+7"
				// UDP entries.
				for (int s = 0; s < 10 && Regex.Matches(journal.ToString(), "UDP \\+7 <- ").Count < 2; s++) attaquant.Commandes("attendre 1");
				// Example: 2 units, 2 deaths, 2 messages, count 2 to 0.
				Assert.Equal(0, GestionInternet.villageAdverseNbUnite);
				Assert.Equal(2, Regex.Matches(journal.ToString(), "UDP \\+7 <- ").Count);
			}
		}
	}

	[Fact]
	public void ServeurMuetNeFigePasLeVillage()
	{
		using (ServeurJeu serveur = DemarrerServeur(out int port, new StringWriter()))
		{
			GestionInternet.adresseServeur = "127.0.0.1";
			GestionInternet.numeroPort = port;
			using (Partie p = new Partie())
			{
				p.Commandes("attendre 1;clic Loading.loadVillage;attendre 2");
				// With the server stopped, the training click must return within 3000 ms, wait
				// included.
				serveur.Arreter();
				Stopwatch chrono = Stopwatch.StartNew();
				p.Commandes("clic GestionJeu.ajouterEntraintementPeon;attendre 0.5");
				Assert.True(chrono.ElapsedMilliseconds < 3000);
			}
		}
	}

	[Fact]
	public void SocketsUdpEtTcp()
	{
		using (ServeurJeu serveur = DemarrerServeur(out int port, new StringWriter()))
		{
			SocketClientUDP udp = new SocketClientUDP();
			Assert.True(udp.Connect("127.0.0.1", port, 2000));
			Assert.Equal(0, udp.SendUDP("77"));
			udp.ReceiveUDP();
			Assert.Matches("^[0-9]+$", udp.response);
			SocketClientUDP muet = new SocketClientUDP();
			// This socket uses a 300 ms timeout on a port where no reply is expected. The receive
			// must report "OperationTimeout" in response.
			muet.Connect("127.0.0.1", port + 8, 300);
			muet.SendUDP("77");
			muet.ReceiveUDP();
			Assert.Equal("OperationTimeout", muet.response);
		}
		TcpListener ecoute = new TcpListener(IPAddress.Loopback, 9400);
		ecoute.Start();
		new Thread(() =>
		{
			using (TcpClient client = ecoute.AcceptTcpClient())
			{
				byte[] tampon = new byte[100];
				// Runs twice: the first echo goes back at once and the second after 1500 ms.
				for (int delai = 0; delai <= 1500; delai += 1500)
				{
					int n = client.GetStream().Read(tampon, 0, 100);
					Thread.Sleep(delai);
					client.GetStream().Write(tampon, 0, n);
				}
			}
		}).Start();
		GestionInternet.adresseServeur = "127.0.0.1";
		SocketClientTCP tcp = new SocketClientTCP();
		// Connect succeeds against the listener on 9400 although its arguments are "ignore" and 0,
		// so the address is set statically just before.
		Assert.Equal("Success", tcp.Connect("ignore", 0));
		Assert.Equal("Success", tcp.SendTCP("bonjour"));
		// The reply is already there: the receive completes at once.
		Thread.Sleep(300);
		Assert.Equal("bonjour", tcp.ReceiveTCP());
		// A reply later than the wait is kept for the next receive.
		tcp.SendTCP("encore");
		// The TCP timeout text has a space, unlike the UDP one.
		Assert.Equal("Operation Timeout", tcp.ReceiveTCP());
		Assert.Equal("encore", tcp.ReceiveTCP());
		tcp.Close();
		ecoute.Stop();
	}
}
