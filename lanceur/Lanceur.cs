/*
 * Runs the game without a renderer: Demarrer hands the engine the prefab registration, the scene
 * builder and the first scene name. Then each text line goes to Commande, which turns it into
 * simulated input, a tap, a wait or a screen dump, and ends with exactly one engine frame. Ecran
 * and Cliquer both walk Moteur.ObjetsScene and skip objects inactive in the hierarchy, so hidden
 * menus can be neither read nor clicked.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds the scenes, runs a frame after each command, feeds the input and
/// prints the screen, since nothing renders here.
/// </summary>
public static class Lanceur
{
	public static void Demarrer()
	{
		Moteur.Demarrer(Scenes.EnregistrerPrefabs, Scenes.Construire, "Chargement");
	}

	// One command, then one frame.
	public static void Commande(string ligne)
	{
		// Repeated spaces give no empty words, so "clic  A.B" still works; a blank line returns
		// here, before any frame runs.
		string[] mots = ligne.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (mots.Length == 0) return;
		try
		{
			switch (mots[0])
			{
				case "clic": Cliquer(mots[1]); break;
				case "touche": Input.Appuyer((KeyCode)Enum.Parse(typeof(KeyCode), mots[1])); break;
				case "souris": Input.mousePosition = new Vector3(float.Parse(mots[1]), float.Parse(mots[2]), 0); break;
				case "bouton": Input.Cliquer(); break;
				case "toucher":
					// "toucher " is 8 characters, so the rest of the trimmed line is the object
					// name, spaces included; a bare "toucher" makes Substring throw
					// ArgumentOutOfRangeException, which the filter below catches.
					GameObject go = GameObject.Find(ligne.Trim().Substring(8));
					if (go == null) Moteur.Ecrire("introuvable: " + ligne.Trim().Substring(8));
					else Moteur.Toucher(go);
					break;
				case "attendre":
					// 30 frames per second, less the one run at the end: "attendre 1" gives 29
					// here plus 1 = 30, "attendre 0.5" gives 14 + 1 = 15, and "attendre 0" gives
					// -1, so only the final frame runs.
					int frames = (int)Math.Round(double.Parse(mots[1], System.Globalization.CultureInfo.InvariantCulture) * 30) - 1;
					for (int i = 0; i < frames && !Moteur.quitter; i++)
					{
						Moteur.Frame();
						Thread.Sleep(2);
					}
					break;
				case "ecran": Moteur.Ecrire(Ecran()); break;
				default: Moteur.Ecrire("commande inconnue: " + mots[0]); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is OverflowException)
		{
			Moteur.Ecrire("commande mal formee: " + ligne);
		}
		// Runs even after an unknown or malformed command, so every accepted line advances the
		// game by one frame.
		Moteur.Frame();
	}

	// As a button's click: the public method of the first active component of that type.
	static void Cliquer(string cible)
	{
		// Expects "Type.Method"; without a dot, parties[1] throws only once a component of that
		// type is found, and Commande reports it as malformed.
		string[] parties = cible.Split('.');
		foreach (GameObject go in Moteur.ObjetsScene())
		{
			if (!go.activeInHierarchy) continue;
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c.GetType().Name != parties[0]) continue;
				MethodInfo m = c.GetType().GetMethod(parties[1], BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
				// A matching component without that public parameterless method ends the search in
				// this object only; later objects are still tried.
				if (m == null) break;
				try
				{
					m.Invoke(c, null);
				}
				catch (TargetInvocationException e)
				{
					// The game's exception is logged, not rethrown, so the command still counts as
					// done and its frame runs.
					Debug.LogError(c.GetType().Name + "." + parties[1] + ": " + e.InnerException);
				}
				return;
			}
		}
		Moteur.Ecrire("introuvable: " + cible);
	}

	// The scene's name, each active text, then the active objects with their counts.
	public static string Ecran()
	{
		StringBuilder ecran = new StringBuilder("scene: " + Moteur.sceneCourante + "\n");
		List<string> noms = new List<string>();
		Dictionary<string, int> nombres = new Dictionary<string, int>();
		foreach (GameObject go in Moteur.ObjetsScene())
		{
			if (!go.activeInHierarchy) continue;
			Text t = go.GetComponent<Text>();
			if (t != null) ecran.Append(go.name + ": " + t.text + "\n");
			Button b = go.GetComponent<Button>();
			// A disabled button is listed under its own " (bloque)" name, so it is counted apart
			// from enabled ones of the same name.
			string nom = (b != null && !b.interactable) ? go.name + " (bloque)" : go.name;
			if (!nombres.ContainsKey(nom))
			{
				noms.Add(nom);
				nombres[nom] = 0;
			}
			nombres[nom]++;
		}
		ecran.Append("objets:");
		// Names keep their first-seen order; three "Arbre" print " Arbre x3,", a single one "
		// Arbre,", and the last comma is trimmed.
		foreach (string nom in noms) ecran.Append(" " + nom + (nombres[nom] > 1 ? " x" + nombres[nom] : string.Empty) + ",");
		return ecran.ToString().TrimEnd(',');
	}
}
