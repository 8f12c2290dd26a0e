// Stand-in for the game's server (the real server is not available): the UDP requests.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Serveur
{
	public partial class ServeurJeu
	{
		// Called under the lock; "" means an empty reply
		private string Traiter(int decalage, string requete)
		{
			// For example, "12#3#Bob#1" gives c = 12, 3, Bob, 1; a missing field throws
			// IndexOutOfRangeException, which the catch below turns into "".
			string[] c = requete.Split('#');
			try
			{
				// The offset picks the request type; 8 and any other value not listed get "".
				switch (decalage)
				{
					case 0: return Creer(Conversion.Entier(c[0]));
					case 1: return MonVillage(Trouver(c), c[2]);
					case 2: return Construire(Trouver(c), c);
					case 3: return Entrainer(Trouver(c), Conversion.Entier(c[2]), Conversion.Entier(c[3]));
					case 4: return Ressource(Trouver(c), Conversion.Entier(c[2]));
					// A request with no list replies OK without changing any unit.
					case 5: return Positions(Trouver(c), c.Length > 2 ? c[2] : "");
					case 6: return VillageAPiller(Trouver(c));
					// Offsets 7 and 9 take village ids with no uid, so no ownership check is made.
					case 7: return UnitePerdue(Conversion.Entier(c[0]), Chercher(Conversion.Entier(c[1])), Conversion.Entier(c[2]));
					case 9: return Resultat(Chercher(Conversion.Entier(c[0])), Chercher(Conversion.Entier(c[1])),
						Conversion.Entier(c[2]), Conversion.Entier(c[3]));
					default: return "";
				}
			}
			catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException)
			{
				return "";
			}
		}

		/// <summary>
		/// Gives null for an unknown id, which every handler answers with "".
		/// </summary>
		private Village Chercher(int id) => villages.FirstOrDefault(v => v.Id == id);

		// The village uidServer (c[1]), only if it belongs to uid (c[0])
		private Village Trouver(string[] c)
		{
			Village village = Chercher(Conversion.Entier(c[1]));
			// A wrong uid gives null, exactly as an unknown village does.
			return village != null && village.Uid == Conversion.Entier(c[0]) ? village : null;
		}

		// +0 "uid"
		private string Creer(int uid)
		{
			// Each new village starts with 450 gold and 50 wood; the reply is the bare id, such as
			// "7".
			Village village = new Village { Id = prochainId++, Uid = uid, Or = 450, Bois = 50 };
			villages.Add(village);
			return Conversion.Joindre("", village.Id);
		}

		// +1 "uid#uidServer#name#version"
		private string MonVillage(Village v, string nom)
		{
			if (v == null)
				return "";
			v.Nom = nom;
			// A fresh village replies "450;50#####0#0#-": its gold and wood, four empty sections,
			// then score and attack flag.
			string reponse = v.Texte() + "#" + Conversion.Joindre("#", v.Score, v.Attaque) + "#-";
			// Later calls report 0 until Resultat sets the flag again.
			v.Attaque = 0; // an attack is reported once
			return reponse;
		}

		// +2 "uid#uidServer#type#x#y#z#numero", or demolish "uid#uidServer#-type#numero"
		private string Construire(Village v, string[] c)
		{
			if (v == null)
				return "";
			int type = Conversion.Entier(c[2]);
			// Demolition needs exactly four fields and a negative type; it removes every building
			// with that numero and replies OK even when none matched.
			if (c.Length == 4 && type < 0)
			{
				int numero = Conversion.Entier(c[3]);
				v.Batiments.RemoveAll(b => b.Numero == numero);
				return "OK";
			}
			// Building types run from 1 to 5, with exactly seven fields.
			if (c.Length != 7 || type < 1 || type > 5)
				return "";
			// Coordinates are stored as sent, in 1/10000 of a unit.
			Batiment batiment = new Batiment { Type = type, X = Conversion.Entier(c[3]), Y = Conversion.Entier(c[4]),
				Z = Conversion.Entier(c[5]), Vie = 1000, Numero = Conversion.Entier(c[6]) };
			v.Batiments.Add(batiment);
			return Conversion.Joindre("", batiment.Numero);
		}

		// +3 "uid#uidServer#type#numero"; the unit is ready at once, in front of the headquarters (235, 0, 212)
		private string Entrainer(Village v, int type, int numero)
		{
			if (v == null)
				return "";
			// Next(0, 10) gives 0 to 9, so X runs from 2350000 to 2440000, that is 235 to 244
			// units, and Z is 194 units.
			v.Unites.Add(new Unite { Type = type, X = 2350000 + 10000 * hasard.Next(0, 10), Y = 0, Z = 1940000,
				Vie = 100, Numero = numero, Sorti = 0 });
			return "OK";
		}

		// +4 "uid#uidServer#0" (gold) or "uid#uidServer#1" (wood)
		private string Ressource(Village v, int ressource)
		{
			if (v == null || (ressource != 0 && ressource != 1))
				return "";
			// Gold adds 100 and wood 50; the reply echoes the resource, such as "1#-".
			if (ressource == 0)
				v.Or += 100;
			else
				v.Bois += 50;
			return Conversion.Joindre("", ressource) + "#-";
		}

		// +5 "uid#uidServer#type;x;y;z;vie;numero;sorti!..."
		private string Positions(Village v, string liste)
		{
			if (v == null)
				return "";
			// Parse everything first so that a bad entry changes nothing
			List<int[]> entrees = new List<int[]>();
			// Empty entries are dropped, so a trailing "!" adds nothing.
			foreach (string entree in liste.Split('!', StringSplitOptions.RemoveEmptyEntries))
			{
				// An entry is seven numbers in Unite.Texte order, such as
				// "1;2350000;0;1940000;80;4;1"; a bad number throws and is caught in Traiter
				// before any unit changes.
				int[] n = entree.Split(';').Select(Conversion.Entier).ToArray();
				if (n.Length != 7)
					return "";
				entrees.Add(n);
			}
			foreach (int[] n in entrees)
			{
				// Units are matched on numero, n[5]; the type, n[0], is ignored and unknown
				// numeros are skipped.
				foreach (Unite u in v.Unites.Where(u => u.Numero == n[5]))
				{
					u.X = n[1];
					u.Y = n[2];
					u.Z = n[3];
					u.Vie = n[4];
					u.Sorti = n[6];
				}
			}
			return "OK";
		}

		// +6 "uid#uidServer"; the target is the first other village
		private string VillageAPiller(Village v)
		{
			// Villages are searched in list order; a lone village gets "".
			Village cible = v == null ? null : villages.FirstOrDefault(autre => autre.Id != v.Id);
			if (cible == null)
				return "";
			// One counter serves all villages, numbering every raid.
			guerre++;
			return cible.Texte() + "#" + Conversion.Joindre("", cible.Id) + "#" + cible.Nom + "#"
				+ Conversion.Joindre("#", cible.Score, guerre) + "#-";
		}

		// +7 "killer#owner#numero"; killer may be -1
		private string UnitePerdue(int tueur, Village proprietaire, int numero)
		{
			// A killer of -1 is accepted; any other killer must be a known village.
			if (proprietaire == null || (tueur != -1 && Chercher(tueur) == null))
				return "";
			proprietaire.Unites.RemoveAll(u => u.Numero == numero);
			return "OK";
		}

		// +9 "uidServer#defender#guerre#resultat"; the raid number is not checked
		private string Resultat(Village attaquant, Village defenseur, int numeroGuerre, int resultat)
		{
			if (attaquant == null || defenseur == null)
				return "";
			// The result is added as it is, so a negative value lowers the score.
			attaquant.Score += resultat;
			// The defender's next MonVillage reports this attack once.
			defenseur.Attaque = 1;
			return "OK";
		}
	}
}
