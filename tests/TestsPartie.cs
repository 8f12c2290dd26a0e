/*
 * Plays the levels in two ways. Jouer runs lanceur as its own process and checks the printed
 * screens. Partie plays in this process, so a test can set GestionJeu statics between commands,
 * such as gold or wood, and read scene objects and search results directly. Prefs given to
 * Dossier, such as apresTutoriel, are written before the game starts; they set the tutorial step
 * the level opens at.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Outils;

public class TestsPartie
{
	// Past step 5 of the tutorial the enemy attacks at once in level 1.
	const string apresTutoriel = "uid 5;tutorial 6;sound 1;music 1";

	[Fact]
	public void EntrainementCoutsCompteursEtUniteAuQG()
	{
		string sortie = Jouer(Dossier(), "attendre 1;clic Loading.loadLevel1;attendre 1;clic GestionJeu.inverserMenuOrc;"
			+ "clic GestionJeu.ajouterEntraintementPeon;clic GestionJeu.ajouterEntraintementWarrior;attendre 1;ecran;attendre 11;ecran");
		var ecrans = Ecrans(sortie);
		// Both orders are paid for at the click. The peon costs 75, as the next test shows.
		Assert.Contains("Or: 175", ecrans[0]);
		Assert.Contains("NbPeon: 1", ecrans[0]);
		Assert.Contains("NbWarrior: 1", ecrans[0]);
		Assert.Contains(" sec", ecrans[0].Split('\n').First(l => l.StartsWith("TempsPeon")));
		// Twelve seconds after the orders, both units have left the HQ and the population counts
		// them.
		Assert.Equal(1, Nombre(ecrans[1], "AOuvrier(Clone)"));
		Assert.Equal(1, Nombre(ecrans[1], "AOrcWarrior1(Clone)"));
		Assert.Contains("Population: 2/20", ecrans[1]);
	}

	[Fact]
	public void CoutEtPopulationRefusentLesOrdres()
	{
		using (Partie p = new Partie())
		{
			p.Commandes("clic Loading.loadLevel1;attendre 1");
			// From 100 gold the warrior is refused and the peon is taken, leaving 25, so a peon
			// costs 75 and a warrior more than 100.
			GestionJeu.ressourceOR = 100;
			p.Commandes("clic GestionJeu.ajouterEntraintementWarrior;clic GestionJeu.ajouterEntraintementPeon");
			Assert.Equal(0, GestionJeu.nbWarrior);
			Assert.Equal(25, GestionJeu.ressourceOR);
			// With gold no longer limiting, 25 peon orders stop at the population cap nbPersoMaxi.
			GestionJeu.ressourceOR = 100000;
			for (int i = 0; i < 25; i++) p.Commandes("clic GestionJeu.ajouterEntraintementPeon");
			Assert.Equal(GestionJeu.nbPersoMaxi, GestionJeu.nbPeon);
		}
	}

	[Fact]
	public void FileEntrainementUnParUnDansLOrdre()
	{
		using (Partie p = new Partie())
		{
			// The warrior is ordered first. Nobody is out 5 s later, the warrior alone is out by
			// 8.5 s, and the peon by 12.5 s, so units are trained one at a time in order.
			p.Commandes("clic Loading.loadLevel1;attendre 1;clic GestionJeu.ajouterEntraintementWarrior;clic GestionJeu.ajouterEntraintementPeon;attendre 5");
			Assert.Equal(0, GestionJeu.nbPersoEquipe1);
			p.Commandes("attendre 3.5");
			Assert.Equal(1, Nombre(p.Ecran(), "AOrcWarrior1(Clone)"));
			Assert.Equal(0, Nombre(p.Ecran(), "AOuvrier(Clone)"));
			p.Commandes("attendre 4");
			Assert.Equal(1, Nombre(p.Ecran(), "AOuvrier(Clone)"));
		}
	}

	[Fact]
	public void ConstructionApercuChantierBatimentEtDeblocage()
	{
		string sortie = Jouer(Dossier(), "attendre 1;clic Loading.loadLevel2;attendre 1;ecran;clic GestionJeu.inverserMenuConstruction;clic GestionJeu.construireSawMill;"
			+ "clic GestionJeu.ConfirmBuild;ecran;attendre 1;souris 300 300;attendre 1;clic GestionJeu.ConfirmBuild;clic GestionJeu.construireSawMill;attendre 0.5;ecran;"
			+ "attendre 16;clic GestionJeu.inverserMenuConstruction;ecran;clic GestionJeu.inverserMenuOrc;attendre 0.5;ecran");
		var ecrans = Ecrans(sortie);
		// The first ConfirmBuild comes before the mouse has placed the preview, so the preview and
		// its confirm button are still there. The one after souris 300 300 puts down the
		// SawHillTmp site, which is a finished SawHill 16 s later.
		Assert.Equal(1, Nombre(ecrans[1], "Buildable"));
		Assert.Equal(1, Nombre(ecrans[1], "btnConfirm"));
		Assert.Equal(1, Nombre(ecrans[2], "SawHillTmp(Clone)"));
		Assert.Equal(0, Nombre(ecrans[2], "btnConfirm"));
		Assert.Equal(1, Nombre(ecrans[3], "SawHill(Clone)"));
		Assert.Contains("NbSawmill: 1/1", ecrans[3]);
		Assert.Contains("NbHute: 1/8", ecrans[3]);
		Assert.Contains("NbTower: 1/10", ecrans[3]);
		// Once the sawmill is built, the archer button unlocks while the brute stays (bloque).
		Assert.Equal(1, Nombre(ecrans[4], "BoutonArcher"));
		Assert.Equal(1, Nombre(ecrans[4], "BoutonBrut (bloque)"));
	}

	[Fact]
	public void PanneauxInfoEtDemolition()
	{
		string sortie = Jouer(Dossier(), "attendre 1;clic Loading.loadLevel1;attendre 1;toucher Hute;attendre 0.5;ecran;clic GestionJeu.deleteBatiment;attendre 0.5;ecran;"
			+ "toucher QG;attendre 0.5;ecran;clic GestionJeu.deleteBatiment;attendre 0.5;ecran");
		var ecrans = Ecrans(sortie);
		// Deleting the touched hut closes its panel, leaves two huts and lowers the cap to 15. The
		// same order on the HQ leaves it in place.
		Assert.Contains("NomBatiment: HUTE", ecrans[0]);
		Assert.Equal(2, Nombre(ecrans[1], "Hute"));
		Assert.Equal(0, Nombre(ecrans[1], "BatimentCanvas"));
		Assert.Contains("Population: 0/15", ecrans[1]);
		Assert.Equal(1, Nombre(ecrans[2], "QGCanvas"));
		Assert.Equal(1, Nombre(ecrans[3], "QG"));
	}

	[Fact]
	public void MenusPauseEtRetourAuMenu()
	{
		string sortie = Jouer(Dossier(), "attendre 1;clic Loading.loadLevel2;attendre 1;clic GestionJeu.inverserMenuOrc;ecran;clic GestionJeu.ajouterEntraintementWarrior;"
			+ "clic GestionJeu.inverserMenuConstruction;ecran;clic GestionJeu.inverserMenuOrc;clic GestionJeu.Pause;attendre 0.5;ecran;attendre 3;ecran;clic GestionJeu.ExitMenuPause;attendre 1;ecran;touche Escape;attendre 1;ecran");
		var ecrans = Ecrans(sortie);
		Assert.Equal(1, Nombre(ecrans[0], "MenuOrc"));
		Assert.Equal(1, Nombre(ecrans[1], "MenuConstruction"));
		Assert.Equal(0, Nombre(ecrans[1], "MenuOrc"));
		Assert.Equal(1, Nombre(ecrans[2], "MenuPause"));
		// The training time does not change over 3 s of pause and moves again once the pause menu
		// is left. Escape in a level goes back to the menu.
		string temps = ecrans[2].Split('\n').First(l => l.StartsWith("TempsWarrior"));
		Assert.Contains(temps, ecrans[3]);
		Assert.DoesNotContain(temps, ecrans[4]);
		Assert.Equal(0, Nombre(ecrans[4], "MenuPause"));
		Assert.StartsWith("Menu", ecrans[5]);
	}

	[Theory]
	[InlineData("fr_FR.UTF-8", "Creer un Peon")]
	[InlineData("ru_RU.UTF-8", "Создать Peon")]
	[InlineData("es_ES.UTF-8", "Crear Peon")]
	[InlineData("C", "Create a Peon")]
	public void TutorielDansLaLangue(string langue, string consigne)
	{
		var ecrans = Ecrans(Jouer(Dossier(), "attendre 1;clic Loading.loadLevel1;attendre 1;ecran;attendre 0.2;ecran", 1, langue));
		// The C locale gives English. The menu finger is shown on only one of two screens 0.2 s
		// apart, and no other finger appears at this step.
		Assert.Contains("TextToDisplay: " + consigne, ecrans[0]);
		Assert.NotEqual(Nombre(ecrans[0], "DoigtMenuOrc"), Nombre(ecrans[1], "DoigtMenuOrc"));
		Assert.DoesNotMatch("DoigtPeon|DoigtHute|DoigtMenuBatiment|FingerClose", ecrans[0] + ecrans[1]);
	}

	[Fact]
	public void TutorielSauvegardeALEtape13()
	{
		string d = Dossier("uid 5;tutorial 9;sound 1;music 1");
		Jouer(d, "attendre 1;clic Loading.clicDebug1;clic Loading.clicDebug2;clic Loading.loadLevel1;attendre 1;clic GestionJeu.construireHute;attendre 1;souris 300 300;attendre 1;clic GestionJeu.ConfirmBuild;"
			+ "clic GestionJeu.construireSawMill;attendre 1;souris 250 330;attendre 1;clic GestionJeu.ConfirmBuild;clic GestionJeu.construireForge;attendre 1");
		// Starting at step 9, placing a hut and a sawmill and ordering a forge saves step 13.
		Assert.Contains("tutorial\t13", Prefs(d));
	}

	[Fact]
	public void CombatVictoireScoreEtNiveauSuivant()
	{
		string d = Dossier(apresTutoriel);
		string sortie = Jouer(d, "attendre 1;clic Loading.loadLevel1;attendre 1;clic GestionJeu.ajouterEntraintementWarrior;clic GestionJeu.ajouterEntraintementWarrior;"
			+ "clic GestionJeu.ajouterEntraintementWarrior;attendre 120;ecran;clic Loading.loadMenu;attendre 1;ecran");
		var ecrans = Ecrans(sortie);
		// Three warriors win level 1 within 120 s with two kills and a score of 200, and winning
		// unlocks Niveau2 and saves maxLevel 2.
		Assert.Contains("Titre: VICTORY", ecrans[0]);
		Assert.Contains("EnnemisTues: ENEMIES KILLED : 2", ecrans[0]);
		Assert.Contains("Score: score : 200", ecrans[0]);
		Assert.Contains("txtFPS: FPS:29", ecrans[0]);
		Assert.Equal(1, Nombre(ecrans[1], "Niveau2"));
		Assert.Contains("maxLevel\t2", Prefs(d));
	}

	[Fact]
	public void DefaiteQuandLeCampEstDetruit()
	{
		using (Partie p = new Partie())
		{
			p.Commandes("clic Loading.loadLevel3;attendre 1");
			// Every team 1 building takes a blow far beyond its life, and the lost menu follows
			// within 2 s.
			foreach (ControlBatimentHandler b in ControlBatimentHandler.batiments.Where(b => b.equipe == 1).ToList()) b.attaquer1(100000);
			p.Commandes("attendre 2");
			Assert.Equal(0, GestionJeu.nbBatimentEquipe1);
			Assert.Equal(1, Nombre(p.Ecran(), "MenuLOST"));
		}
	}

	[Fact]
	public void RechercheDuPlusProcheEnnemi()
	{
		using (Partie p = new Partie())
		{
			p.Commandes("clic Loading.loadLevel1;attendre 1");
			Reponse rep = GestionJeu.rechercheProximite(new Vector3(100, 0, 240), 1, 9999);
			// The first call answers -1 at once; the real answer arrives later, so the test polls
			// for it up to 20 times.
			Assert.Equal(-1, rep.numeroAdversaire);
			for (int i = 0; i < 20 && rep.numeroAdversaire == -1; i++)
			{
				p.Commandes("attendre 0.1");
				rep = GestionJeu.rechercheProximite(new Vector3(100, 0, 240), 1, 9999);
				// The search thread runs on real time, not on frames: it is given time to answer.
				System.Threading.Thread.Sleep(200);
			}
			// The answer names a team 2 unit at the position given, never a team 1 unit.
			Assert.Contains(GestionJeu.Equipe2New, e => e.ID == rep.numeroAdversaire && e.position == rep.position);
			Assert.DoesNotContain(GestionJeu.Equipe1New, e => e.ID == rep.numeroAdversaire);
		}
	}

	[Fact]
	public void DestinationAccordeeAuTourSuivant()
	{
		using (Partie p = new Partie())
		{
			p.Commandes("clic Loading.loadLevel1;attendre 5");
			// Two requests in the same frame are refused. After 0.1 s exactly one is granted, and
			// the one right after it is refused.
			Assert.False(GestionJeu.demanderDestination(9999));
			Assert.False(GestionJeu.demanderDestination(9999));
			p.Commandes("attendre 0.1");
			Assert.True(GestionJeu.demanderDestination(9999));
			Assert.False(GestionJeu.demanderDestination(9999));
		}
	}

	[Fact]
	public void PeonCoupeLArbreEtRapporteLeBois()
	{
		string sortie = Jouer(Dossier(), "attendre 1;clic Loading.loadLevel1;attendre 1;clic GestionJeu.ajouterEntraintementPeon;clic GestionJeu.ajouterEntraintementPeon;attendre 20;ecran;attendre 35;ecran");
		var ecrans = Ecrans(sortie);
		// After 20 s two peons have brought 100 or 150 wood while all five trees stand. Within 35
		// s more, at least one tree is gone.
		Assert.Matches("Bois: 1[05]0\n", ecrans[0]);
		Assert.Equal(5, Nombre(ecrans[0], "Arbre"));
		Assert.True(Nombre(ecrans[1], "Arbre") < 5);
	}

	[Fact]
	public void AidesDeScene()
	{
		using (Partie p = new Partie())
		{
			Assert.Equal(3, p.Trouver<MeshFilter>("Decor").mesh.colors.Length);
			int pieces = Nombre(p.Ecran(), "Piece(Clone)");
			p.Commandes("attendre 1");
			// The menu adds coins over one second.
			Assert.True(Nombre(p.Ecran(), "Piece(Clone)") > pieces);
			p.Commandes("clic Loading.loadLevel2;attendre 1");
			GestionJeu.ressourceOR = 2500;
			p.Commandes("clic GestionJeu.ajouterEntraintementMage;attendre 0.5");
			Color avant = p.Trouver<UnityEngine.UI.Image>("Indice").color;
			p.Commandes("attendre 0.1");
			Assert.NotEqual(avant.g, p.Trouver<UnityEngine.UI.Image>("Indice").color.g);
			// Starting from 2500 gold, the mage order leaves 100, so the mage took 2400. Meanwhile
			// the green of the Indice image changes over 0.1 s.
			Assert.Contains("Or: 100", p.Ecran());
			p.Commandes("attendre 30");
			Assert.Equal(Mode.Block, p.Trouver<ControlObjHandler>("AOrcMage(Clone)").mode);
			GameObject ennemi = (GameObject)Object.Instantiate(Resources.Load("PrefabsPersoEnemy/BOrcWarrior1"), GameObject.Find("Tower").transform.position + new Vector3(10, 0, 0), Quaternion.identity);
			Vector3 poste = ennemi.transform.position;
			// The search accepts a closer target 80% of the time: the tower may miss its turn.
			for (int s = 0; s < 10 && ennemi.GetComponent<ControlObjHandler>().vie == 100; s++) p.Commandes("attendre 1");
			// The enemy is placed 10 units from the tower. The tower's shots lower its life but do
			// not move it.
			Assert.True(ennemi.GetComponent<ControlObjHandler>().vie < 100);
			Assert.Equal(poste, ennemi.transform.position);
			// No preview is placed yet, so cleanArea is false. It turns true once the tower
			// preview sits at 300 300.
			Assert.False(GestionJeu.cleanArea);
			GestionJeu.ressourceOR = 250;
			GestionJeu.ressourceBOIS = 60;
			p.Commandes("clic GestionJeu.construireTower;attendre 1;souris 300 300;attendre 1");
			Assert.True(GestionJeu.cleanArea);
			// Placed, then a new order: the preview turns green again once it is on clear ground.
			GestionJeu.ressourceOR = 250;
			GestionJeu.ressourceBOIS = 60;
			p.Commandes("clic GestionJeu.ConfirmBuild;clic GestionJeu.construireTower;attendre 1;souris 250 330;attendre 1");
			// The second tower preview, at 250 330, shows full green.
			Assert.Equal(1f, p.Trouver<Renderer>("Buildable").material.color.g);
		}
	}
}
