using System.Collections;
using System.Collections.Generic;

namespace Compressor
{
	/// <summary>
	/// Huffman coding built from the character counts of a sample. The same sample always gives the
	/// same tree: ties are broken by the order of first appearance.
	/// </summary>
	public class CompressorTree
	{
		class Noeud
		{
			public char symbole;
			public int poids;
			public Noeud gauche, droite;
		}

		Noeud racine;
		Dictionary<char, bool[]> codes = new Dictionary<char, bool[]>();

		public void Build(string sample)
		{
			Dictionary<char, Noeud> feuilles = new Dictionary<char, Noeud>();
			List<Noeud> file = new List<Noeud>();
			foreach (char c in sample)
			{
				if (!feuilles.ContainsKey(c))
				{
					feuilles[c] = new Noeud { symbole = c };
					file.Add(feuilles[c]);
				}
				feuilles[c].poids++;
			}
			while (file.Count > 1)
			{
				// Stable sort: equal weights keep their order.
				file = new List<Noeud>(System.Linq.Enumerable.OrderBy(file, n => n.poids));
				Noeud n = new Noeud { gauche = file[0], droite = file[1], poids = file[0].poids + file[1].poids };
				file.RemoveRange(0, 2);
				file.Add(n);
			}
			racine = file.Count > 0 ? file[0] : null;
			codes.Clear();
			if (racine != null) Remplir(racine, new List<bool>());
		}

		void Remplir(Noeud n, List<bool> chemin)
		{
			if (n.gauche == null)
			{
				// A tree of one symbol still needs one bit.
				codes[n.symbole] = chemin.Count > 0 ? chemin.ToArray() : new bool[] { false };
				return;
			}
			chemin.Add(false);
			Remplir(n.gauche, chemin);
			chemin[chemin.Count - 1] = true;
			Remplir(n.droite, chemin);
			chemin.RemoveAt(chemin.Count - 1);
		}

		public BitArray Encode(string texte)
		{
			List<bool> bits = new List<bool>();
			foreach (char c in texte) bits.AddRange(codes[c]);
			return new BitArray(bits.ToArray());
		}

		// Bits left over after the last whole symbol are ignored.
		public string Decode(BitArray bits)
		{
			System.Text.StringBuilder texte = new System.Text.StringBuilder();
			Noeud n = racine;
			for (int i = 0; i < bits.Length && racine != null; i++)
			{
				if (racine.gauche != null) n = bits[i] ? n.droite : n.gauche;
				if (n.gauche == null)
				{
					texte.Append(n.symbole);
					n = racine;
				}
			}
			return texte.ToString();
		}
	}
}
