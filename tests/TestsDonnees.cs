/*
 * Checks the store, purchases, saved player data and the Huffman coder. Store tests either run
 * lanceur as its own process and read its printed screens, or play in this process through Partie
 * and read StoredData directly. Calling Lanceur.Demarrer again in the same working folder starts
 * the game over, and the checks after it expect the saved values back.
 */
using System.Collections;
using Compressor;
using Reign;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Outils;

public class TestsDonnees
{
	[Fact]
	public void BoutiqueInitRestaurationEtAchatImpaye()
	{
		string d = Dossier();
		var ecrans = Ecrans(Jouer(d, "attendre 1;clic InitMenu.ouvrirStore;ecran;attendre 1.5;ecran;clic InApp.buyDurableClicked;ecran"));
		Assert.Contains("StatusText: Init: True", ecrans[0]);
		Assert.Contains("StatusText: restoreClicked", ecrans[1]);
		Assert.Contains("StatusText: Buy Status: net.beltevel.removeads: False", ecrans[2]);
		Assert.Equal(1, Nombre(ecrans[2], "ButtonAds"));
		Assert.DoesNotContain("villageOK", Prefs(d));
	}

	[Fact]
	public void AchatPayeParLeTestRetireLesPublicites()
	{
		using (Partie p = new Partie())
		{
			Assert.Equal(1, Nombre(p.Ecran(), "AdsController"));
			// The next purchase succeeds only through this call; without it, as in the test above,
			// the buy reports False and the ads button stays.
			InAppPurchaseManager.MainInAppAPI.AccepterProchainAchat();
			p.Commandes("clic InApp.buyDurableClicked;attendre 3");
			Assert.True(StoredData.buyApp);
			Assert.Equal(0, Nombre(p.Ecran(), "AdsController"));
			Assert.Equal(0, Nombre(p.Ecran(), "ButtonAds"));
			// The restart must not create the ad controller again, because buyApp stays true.
			Lanceur.Demarrer();
			p.Commandes("attendre 1");
			Assert.True(StoredData.buyApp);
			Assert.Equal(0, Nombre(p.Ecran(), "AdsController"));
		}
	}

	[Fact]
	public void DonneesSauveesRechargeesEtAchatVerifie()
	{
		using (Partie p = new Partie())
		{
			int uid = StoredData.uid;
			Assert.NotEqual(0, uid);
			Assert.False(StoredData.buyApp);
			// The encoded id is a string of 0 and 1 characters, and SaveGameData turns it back
			// into uidServer 42.
			StoredData.CryptedUidServer = StoredData.encode("42");
			Assert.Matches("^[01]+$", StoredData.CryptedUidServer);
			StoredData.SaveGameData();
			Assert.Equal(42, StoredData.uidServer);
			StoredData.maxLevel = 7;
			StoredData.save();
			PlayerPrefs.SetString("villageOK", "0110");
			PlayerPrefs.Save();
			Lanceur.Demarrer();
			p.Commandes("attendre 1");
			Assert.Equal(uid, StoredData.uid);
			Assert.Equal(42, StoredData.uidServer);
			Assert.Equal(7, StoredData.maxLevel);
			Assert.False(StoredData.buyApp);
		}
	}

	[Fact]
	public void HuffmanAllerRetourEtArbreStable()
	{
		CompressorTree a = new CompressorTree(), b = new CompressorTree();
		// Both trees are built from the same text, so b can decode what a encodes. In that text
		// '1' occurs 5 times and 'b' once, so '1' gets the shorter code.
		a.Build("1234567890abc-#;1111000");
		b.Build("1234567890abc-#;1111000");
		foreach (string texte in new[] { "0", "42", "-1228940211", "abc#;", "" })
		{
			BitArray bits = a.Encode(texte);
			Assert.Equal(texte, b.Decode(bits));
		}
		Assert.True(a.Encode("1").Length < a.Encode("b").Length);
		// One extra zero bit after the code for "9" is not enough for another symbol, and decoding
		// still gives "9" alone.
		BitArray reste = a.Encode("9");
		reste.Length++;
		Assert.Equal("9", a.Decode(reste));
	}
}
