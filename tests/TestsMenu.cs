using System.IO;
using Serveur;
using Xunit;
using static Outils;

public class TestsMenu
{
	[Fact]
	public void DemarrageLangueDonneesEtMenu()
	{
		string d = Dossier();
		// With LANG fr_FR the loading scene is still up 0.1 s in, showing French text, and the
		// menu is up by 1.1 s.
		string sortie = Jouer(d, "attendre 0.1;ecran;attendre 1;ecran", 1, "fr_FR.UTF-8");
		var ecrans = Ecrans(sortie);
		Assert.StartsWith("Chargement", ecrans[0]);
		Assert.Contains("TexteChargement: CHARGEMENT..", ecrans[0]);
		Assert.StartsWith("Menu", ecrans[1]);
		Assert.Contains("son: musique_menu", sortie);
		string prefs = Prefs(d);
		Assert.Contains("sound\t1", prefs);
		Assert.Contains("music\t1", prefs);
		Assert.DoesNotContain("uid\t0\n", prefs);
	}

	[Fact]
	public void InterrupteursGardesApresRedemarrage()
	{
		string d = Dossier();
		string sortie = Jouer(d, "attendre 1;clic InitMenu.inverserSettings;clic InitMenu.inverserSound;clic InitMenu.inverserMusic;attendre 0.1;ecran");
		string ecran = Ecrans(sortie)[0];
		Assert.Contains("TitreSettings: SETTINGS", ecran);
		Assert.Equal(1, Nombre(ecran, "SoundOFF"));
		Assert.Equal(0, Nombre(ecran, "SoundON"));
		Assert.Contains("son: stop", sortie);
		// This second run uses the same folder, so it reads the switches saved by the first one.
		ecran = Ecrans(Jouer(d, "attendre 1;clic InitMenu.inverserSettings;ecran"))[0];
		Assert.Equal(1, Nombre(ecran, "SoundOFF"));
		Assert.Equal(1, Nombre(ecran, "MusicOFF"));
		Assert.Equal(0, Nombre(ecran, "MusicON"));
	}

	[Fact]
	public void BoutiqueLiensAvisUneFoisEtEchapQuitte()
	{
		string sortie = Jouer(Dossier(), "attendre 1;clic InitMenu.ouvrirStore;ecran;clic InitMenu.fermerStore;clic InitMenu.ClickFacebook;attendre 0.5;"
			+ "clic Loading.clicDebug1;clic Loading.clicDebug2;clic Loading.loadMenu;attendre 1;ecran;clic Loading.loadMenu;attendre 1;ecran;touche Escape;ecran");
		var ecrans = Ecrans(sortie);
		// Escape on the menu ends the run, so the final ecran prints nothing and only three
		// screens are found. The rating canvas appears on the first return to the menu and not on
		// the second.
		Assert.Equal(3, ecrans.Count);
		Assert.Equal(1, Nombre(ecrans[0], "Store"));
		Assert.Contains("ouvre: https://www.facebook.com/example.gamepage", sortie);
		Assert.Equal(1, Nombre(ecrans[1], "CanvasRating"));
		Assert.Equal(0, Nombre(ecrans[2], "CanvasRating"));
	}

	[Fact]
	public void NiveauxVerrouillesDebugEtChoix()
	{
		string d = Dossier();
		string sortie = Jouer(d, "attendre 1;ecran;clic Loading.clicDebug2;clic Loading.clicDebug1;clic Loading.loadMenu;attendre 1;ecran;clic Loading.loadLevel7;attendre 1;ecran");
		var ecrans = Ecrans(sortie);
		// A locked level shows as an object whose name ends in l, not as a button marked (bloque).
		// After the two debug clicks and a reload, Niveau15 and the village button are unlocked
		// and maxLevel 99 is saved.
		Assert.Equal(1, Nombre(ecrans[0], "Niveau2l"));
		Assert.Equal(0, Nombre(ecrans[0], "Niveau2 (bloque)"));
		Assert.Equal(1, Nombre(ecrans[0], "BoutonVillage (bloque)"));
		Assert.Equal(1, Nombre(ecrans[1], "Niveau15"));
		Assert.Equal(0, Nombre(ecrans[1], "Niveau15l"));
		Assert.Equal(1, Nombre(ecrans[1], "BoutonVillage"));
		Assert.StartsWith("Niveau7", ecrans[2]);
		Assert.Contains("maxLevel\t99", Prefs(d));
	}

	[Fact]
	public void PublicitesTournentPuisRevMob()
	{
		string sortie = Jouer(Dossier(), "attendre 12");
		Assert.Contains("BANNER_UNIT_13", sortie);
		// Unit 01 appears on exactly one output line, so it is not shown again within the 12 s.
		Assert.Single(sortie.Split('\n'), l => l.Contains("BANNER_UNIT_01"));
		Assert.Contains("Inter eventCallback Error", sortie);
		// The errored interstitial is replaced by the next unit's.
		Assert.Contains("Create a new _adsInter OK", sortie);
	}

	[Fact]
	public void RapportDeJeuEtCapture()
	{
		StringWriter journal = new StringWriter();
		string d = Dossier();
		// The using stops the server before its journal is read. The Q key in level 1 must leave
		// exactly one Screenshot png in the game's folder.
		using (ServeurJeu serveur = DemarrerServeur(out int port, journal, 80))
		{
			Jouer(d, "attendre 2;clic Loading.loadLevel1;attendre 1;touche Q;attendre 0.5", port);
		}
		Assert.Contains("playOrcWar.php", journal.ToString());
		Assert.Contains("platform=LinuxPlayer", journal.ToString());
		Assert.Contains("getIP.php", journal.ToString());
		Assert.Single(Directory.GetFiles(d, "Screenshot*.png"));
	}
}
