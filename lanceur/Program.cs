using System;
using UnityEngine;

// dotnet run --project lanceur [-- adresse [port]]: one command a line on standard input.
public static class Program
{
	public static void Main(string[] args)
	{
		GestionInternet.adresseServeur = args.Length > 0 ? args[0] : "127.0.0.1";
		if (args.Length > 1) GestionInternet.numeroPort = int.Parse(args[1]);
		Lanceur.Demarrer();
		string ligne;
		while (!Moteur.quitter && (ligne = Console.ReadLine()) != null && ligne.Trim() != "quitter")
		{
			Lanceur.Commande(ligne);
		}
		// As the engine does when the program ends.
		PlayerPrefs.Save();
		Console.Out.Flush();
		// The game's own threads do not end by themselves.
		Environment.Exit(0);
	}
}
