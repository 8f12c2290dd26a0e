using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Serveur;
using UnityEngine;
using Xunit;

// The game's statics and the working folder are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as a player would: lanceur in a folder of its own, commands on its input, the
/// screen read from its output. Or in this process, to reach the game's state.
/// </summary>
public static class Outils
{
	public static string Dossier(string prefs = null)
	{
		string d = Path.Combine(Path.GetTempPath(), "jeu-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(d);
		if (prefs != null) File.WriteAllText(Path.Combine(d, "PlayerPrefs.txt"), prefs.Replace(' ', '\t').Replace(';', '\n'));
		return d;
	}

	// The whole output of lanceur for these commands, a command a line.
	public static string Jouer(string dossier, string commandes, int port = 1, string langue = "en_US.UTF-8")
	{
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + typeof(Lanceur).Assembly.Location + "\" 127.0.0.1 " + port)
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			UseShellExecute = false,
			WorkingDirectory = dossier,
		};
		psi.Environment["LANG"] = langue;
		using (Process p = Process.Start(psi))
		{
			p.StandardInput.Write(commandes.Replace(';', '\n') + "\n");
			p.StandardInput.Close();
			string sortie = p.StandardOutput.ReadToEnd();
			Assert.True(p.WaitForExit(120000));
			return sortie;
		}
	}

	// Each screen that `ecran` printed.
	public static List<string> Ecrans(string sortie)
	{
		List<string> ecrans = new List<string>();
		foreach (string bloc in sortie.Split("scene: ").Skip(1))
		{
			int fin = bloc.IndexOf('\n', bloc.IndexOf("\nobjets:") + 1);
			ecrans.Add(fin < 0 ? bloc : bloc.Substring(0, fin));
		}
		return ecrans;
	}

	// How many objects of that name the screen shows (a locked button is "Nom (bloque)").
	public static int Nombre(string ecran, string nom)
	{
		foreach (string o in ecran.Substring(ecran.IndexOf("objets:") + 8).Split(", "))
		{
			int x = o.LastIndexOf(" x");
			if (o == nom) return 1;
			if (x > 0 && o.Substring(0, x) == nom) return int.Parse(o.Substring(x + 2));
		}
		return 0;
	}

	public static string Prefs(string dossier) { return File.ReadAllText(Path.Combine(dossier, "PlayerPrefs.txt")); }

	// The server stand-in on free ports; its printed requests go to the journal.
	public static ServeurJeu DemarrerServeur(out int port, StringWriter journal, int http = 0)
	{
		ServeurJeu.journal = journal;
		for (int essai = 0; ; essai++)
		{
			port = new System.Random().Next(2000, 6000) * 10;
			ServeurJeu s = new ServeurJeu(port, http);
			try
			{
				s.Demarrer();
				return s;
			}
			catch (Exception) when (essai < 20)
			{
				s.Dispose();
			}
		}
	}
}

/// <summary>
/// The game in this process, started in a folder of its own; ends its level's search thread.
/// </summary>
public sealed class Partie : IDisposable
{
	public readonly StringWriter sortie = new StringWriter();

	public Partie(string prefs = null)
	{
		Directory.SetCurrentDirectory(Outils.Dossier(prefs));
		// What a new process would start with.
		StoredData.fullVersion = string.Empty;
		StoredData.uidServer = 0;
		Loading.niveau = 0;
		Moteur.sortie = sortie;
		Lanceur.Demarrer();
		Commandes("attendre 1");
	}

	public Partie Commandes(string commandes)
	{
		foreach (string c in commandes.Split(';')) Lanceur.Commande(c);
		return this;
	}

	public string Ecran() { return Lanceur.Ecran(); }

	public T Trouver<T>(string nom) where T : class { return GameObject.Find(nom).GetComponent<T>(); }

	public void Dispose()
	{
		if (Moteur.sceneCourante.StartsWith("Niveau") || Moteur.sceneCourante == "VillageEnemy") Commandes("touche Escape;attendre 0.5");
		Moteur.sortie = Console.Out;
	}
}
