// Stand-in for the game's server (the real server is not available): in-memory game data.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Serveur
{
	// Coordinates are in 1/10000 of a unit
	internal class Batiment
	{
		public int Type, X, Y, Z, Vie, Numero;

		public string Texte() => Conversion.Joindre(";", Type, X, Y, Z, Vie, Numero);
	}

	internal class Unite
	{
		public int Type, X, Y, Z, Vie, Numero, Sorti;

		public string Texte() => Conversion.Joindre(";", Type, X, Y, Z, Vie, Numero, Sorti);
	}

	internal class Village
	{
		public int Id, Uid, Or, Bois, Score, Attaque;
		public string Nom = "ENTER YOUR NAME";
		public List<Batiment> Batiments = new List<Batiment>();
		public List<Unite> Unites = new List<Unite>();

		// "or;bois#BATIMENTS#SITES#UNITES#ENTRAINEMENT" (sites and training are always empty)
		public string Texte()
		{
			string batiments = string.Join("!", Batiments.Select(b => b.Texte()));
			string unites = string.Join("!", Unites.Select(u => u.Texte()));
			return Conversion.Joindre(";", Or, Bois) + "#" + batiments + "##" + unites + "#";
		}
	}

	// Culture-independent number parsing and formatting
	internal static class Conversion
	{
		// Throws FormatException / OverflowException on bad input
		public static int Entier(string texte) => int.Parse(texte, NumberStyles.Integer, CultureInfo.InvariantCulture);

		public static string Joindre(string separateur, params int[] valeurs) =>
			string.Join(separateur, valeurs.Select(v => v.ToString(CultureInfo.InvariantCulture)));
	}
}
