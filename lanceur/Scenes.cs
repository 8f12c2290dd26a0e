/*
 * Builds every scene in code: EnregistrerPrefabs must run first, since the scene builders load
 * prefabs by path through P and read the ad and coin prefabs from static fields it fills.
 * Construire maps a scene name to a builder, and Partie serves the levels, the player's village
 * and the raid, switching on its two flags. The helpers share two rules: an object's name is the
 * path after its first slash, and each UI object starts with a RectTransform.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes and prefabs, as the engine's editor would hold them: blank placeholders (no art)
/// with only the objects, names, tags, layers and fields that the scripts look up or need set.
/// Layers: 0 triggers (QG, trees), 2 placement preview, 8/9 units of team 1/2, 10/11 buildings of
/// team 1/2, 12 ground, 16/18 arrows of team 1/2.
/// </summary>
public static class Scenes
{
	// Village and raid share the server's map: the village's QG stands here.
	public static readonly Vector3 qgVillage = new Vector3(235, 0, 212);
	/// <summary>
	/// QG position for the numbered levels; the village and raid use qgVillage.
	/// </summary>
	static readonly Vector3 qgNiveau = new Vector3(100, 0, 100);

	/// <summary>
	/// With a null path the prefab is not registered in Resources, so it can be reached only
	/// through the reference returned here.
	/// </summary>
	static GameObject Prefab(string chemin, GameObject go)
	{
		if (chemin != null) Resources.Enregistrer(chemin, go);
		Moteur.FairePrefab(go);
		return go;
	}

	static GameObject P(string chemin) { return (GameObject)Resources.Load(chemin); }

	static AudioClip Clip(string nom, float longueur) { return new AudioClip { name = nom, length = longueur }; }

	/// <summary>
	/// Gives the object an AudioSource holding a 0.1-second clip with the given name.
	/// </summary>
	static GameObject Son(GameObject go, string clip)
	{
		go.AddComponent<AudioSource>().clip = Clip(clip, 0.1f);
		return go;
	}

	/// <summary>
	/// "PrefabsPerso/AOuvrier" becomes "AOuvrier"; team 1 gets tag Equipe1 and layer 8, team 2 tag
	/// Equipe2 and layer 9, and every unit takes 3 seconds to cut.
	/// </summary>
	static GameObject Unite(string chemin, TypePerso type, int equipe, int vie, int degats, float vitesse, float portee)
	{
		GameObject go = new GameObject(chemin.Substring(chemin.IndexOf('/') + 1), typeof(ControlObjHandler), typeof(Collider));
		go.tag = "Equipe" + equipe;
		go.layer = (equipe == 1) ? 8 : 9;
		go.GetComponent<Collider>().radius = 1;
		ControlObjHandler u = go.GetComponent<ControlObjHandler>();
		u.typePerso = type;
		u.vie = vie;
		u.degats = degats;
		u.vitesse = vitesse;
		u.portee = portee;
		u.tempsCoupe = 3;
		return Prefab(chemin, go);
	}

	/// <summary>
	/// No tag is set; team 1 goes on layer 10 and team 2 on 11, and every building gets reach 25
	/// and a collider of radius 5.
	/// </summary>
	static GameObject Batiment(string chemin, int type, int equipe, int vie, int population, GameObject fleche)
	{
		GameObject go = new GameObject(chemin.Substring(chemin.IndexOf('/') + 1), typeof(ControlBatimentHandler), typeof(Collider));
		go.layer = (equipe == 1) ? 10 : 11;
		go.GetComponent<Collider>().radius = 5;
		ControlBatimentHandler b = go.GetComponent<ControlBatimentHandler>();
		b.typeObjet = type;
		b.equipe = equipe;
		b.vie = vie;
		b.population = population;
		b.portee = 25;
		b.fleche = fleche;
		return Prefab(chemin, go);
	}

	/// <summary>
	/// A construction site holding its build time and the finished prefab it refers to.
	/// </summary>
	static void Chantier(string chemin, float temps, GameObject fini)
	{
		GameObject go = new GameObject(chemin.Substring(chemin.IndexOf('/') + 1), typeof(GestionBatiment));
		go.GetComponent<GestionBatiment>().tempsConstruction = temps;
		go.GetComponent<GestionBatiment>().batimentFini = fini;
		Prefab(chemin, go);
	}

	static GameObject Fleche(string nom, int layer)
	{
		GameObject go = new GameObject(nom, typeof(fleche1), typeof(Collider));
		go.layer = layer;
		go.GetComponent<Collider>().radius = 1;
		return Prefab(null, go);
	}

	/// <summary>
	/// These prefabs are registered with no path, so the scenes can reach them only through these
	/// fields, which stay null until EnregistrerPrefabs runs.
	/// </summary>
	static GameObject prefabBanner, prefabInter, prefabChartboost, prefabRevmob, prefabPiece;

	public static void EnregistrerPrefabs()
	{
		// One arrow per team, on layer 16 for team 1 and 18 for team 2.
		GameObject fleche = Fleche("Fleche", 16), flecheB = Fleche("FlecheB", 18);
		string[] noms = { "Hute", "SawHill", "Tower", "Forge", "Chaudron" };
		float[] temps = { 10, 15, 20, 20, 25 };
		// i gives typeObjet i + 1: at i = 2 this makes "BatimentPrefab/Tower" of type 3, its site
		// "BatimentPrefab/TowerTmp" of 20 seconds and "BatimementEnemy/TowerB"; only the player's
		// hut houses 5.
		for (int i = 0; i < 5; i++)
		{
			GameObject fini = Batiment("BatimentPrefab/" + noms[i], i + 1, 1, 500, (i == 0) ? 5 : 0, fleche);
			Chantier("BatimentPrefab/" + noms[i] + "Tmp", temps[i], fini);
			Batiment("BatimementEnemy/" + noms[i] + "B", i + 1, 2, 500, 0, flecheB);
		}
		// The arrays run in parallel and i is cast to TypePerso, so their order must follow the
		// enum: at i = 5 this gives OrcTank as Tank, life 500, damage 40, speed 3, reach 20.
		string[] perso = { "Ouvrier", "OrcWarrior1", "OrcArcher", "OrcWarrior2", "OrcWarrior3", "OrcTank", "OrcSpy", "OrcMage", "OrcKaz" };
		int[] vie = { 40, 100, 70, 160, 250, 500, 60, 120, 600 };
		int[] degats = { 0, 12, 10, 18, 25, 40, 8, 45, 50 };
		float[] vitesse = { 8, 6, 6, 5, 5, 3, 10, 4, 5 };
		float[] portee = { 0, 3, 15, 3, 3, 20, 3, 18, 4 };
		for (int i = 0; i < 9; i++)
		{
			Unite("PrefabsPerso/A" + perso[i], (TypePerso)i, 1, vie[i], degats[i], vitesse[i], portee[i]);
			Unite("PrefabsPersoEnemy/B" + perso[i], (TypePerso)i, 2, vie[i], degats[i], vitesse[i], portee[i]);
		}
		// The flying unit: its child flies above it.
		GameObject mage = P("PrefabsPerso/AOrcMage");
		// The child is added to the registered mage, which then goes through Moteur.FairePrefab
		// again with it attached.
		GameObject vol = new GameObject("Vol", typeof(deplacementUniteVolante));
		vol.GetComponent<deplacementUniteVolante>().speed = 10;
		vol.transform.SetParent(mage.transform);
		Moteur.FairePrefab(mage);
		Resources.Enregistrer("Fonts/Cirilico", new Font { name = "Cirilico" });
		Resources.Enregistrer("Fonts/ObelixProB-cyr", new Font { name = "ObelixProB-cyr" });
		prefabBanner = Prefab(null, new GameObject("AdsBanner", typeof(AdsBanner)));
		prefabInter = Prefab(null, new GameObject("AdsInter", typeof(AdsInter)));
		prefabChartboost = Prefab(null, new GameObject("AdsChartboost", typeof(AdsCharboost)));
		prefabRevmob = Prefab(null, new GameObject("AdsRevmob", typeof(AdsRevmob)));
		prefabPiece = Prefab(null, new GameObject("Piece"));
	}

	/// <summary>
	/// Prepends RectTransform to the requested components; a null parent leaves the object at the
	/// scene root.
	/// </summary>
	static GameObject Ui(string nom, GameObject parent, params Type[] types)
	{
		Type[] tous = new Type[types.Length + 1];
		tous[0] = typeof(RectTransform);
		types.CopyTo(tous, 1);
		GameObject go = new GameObject(nom, tous);
		if (parent != null) go.transform.SetParent(parent.transform);
		return go;
	}

	static Text Texte(string nom, GameObject parent, string texte)
	{
		Text t = Ui(nom, parent, typeof(Text)).GetComponent<Text>();
		t.text = texte;
		return t;
	}

	/// <summary>
	/// Every label gets font size 20 and a 200 by 40 size; type is passed to positionText
	/// unchanged.
	/// </summary>
	static GameObject Label(string nom, GameObject parent, int type, string texte)
	{
		GameObject go = Texte(nom, parent, texte).gameObject;
		positionText p = go.AddComponent<positionText>();
		p.type = type;
		p.taillePolice = 20;
		p.tailleX = 200;
		p.tailleY = 40;
		p.changePolice = true;
		return go;
	}

	/// <summary>
	/// With typeImage 0 no positionImage is added; otherwise it is 60 by 60.
	/// </summary>
	static Button Bouton(string nom, GameObject parent, bool interactable, int typeImage)
	{
		GameObject go = Ui(nom, parent, typeof(Button), typeof(Image));
		go.GetComponent<Button>().interactable = interactable;
		if (typeImage != 0)
		{
			positionImage p = go.AddComponent<positionImage>();
			p.type = typeImage;
			p.tailleX = 60;
			p.tailleY = 60;
		}
		return go.GetComponent<Button>();
	}

	static GameObject Objet(string nom, Vector3 position, params Type[] types)
	{
		GameObject go = new GameObject(nom, types);
		go.transform.position = position;
		return go;
	}

	// A prefab placed in the scene by the editor.
	static GameObject Placer(string chemin, Vector3 position)
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(P(chemin), position, Quaternion.identity);
		go.name = chemin.Substring(chemin.IndexOf('/') + 1);
		return go;
	}

	/// <summary>
	/// "Village" builds level 100 as village, "VillageEnemy" level 101 as raid, and "Niveau7" gives
	/// Substring(6) = "7", level 7; "NiveauX" throws FormatException and any other name
	/// ArgumentException.
	/// </summary>
	public static void Construire(string nom)
	{
		if (nom == "Chargement") Chargement();
		else if (nom == "Menu") Menu();
		else if (nom == "Village") Partie(100, true, false);
		else if (nom == "VillageEnemy") Partie(101, false, true);
		else if (nom.StartsWith("Niveau")) Partie(int.Parse(nom.Substring(6)), false, false);
		else throw new ArgumentException("scene inconnue: " + nom);
	}

	static void Chargement()
	{
		GameObject loading = Son(new GameObject("Loading", typeof(Loading)), "clic");
		GameObject canvas = Ui("LoadingCanvas", null);
		Label("TexteChargement", canvas, 100, string.Empty);
		// autoLoad is set only in this scene.
		loading.GetComponent<Loading>().autoLoad = true;
		loading.GetComponent<Loading>().loadingCanvas = canvas;
		// The ad prefabs come from EnregistrerPrefabs, so they are null if it has not run.
		AdsController ads = new GameObject("AdsController", typeof(AdsController)).GetComponent<AdsController>();
		ads.adsBanner = prefabBanner;
		ads.adsInter = prefabInter;
		ads.adsChartboost = prefabChartboost;
		ads.adsRevmob = prefabRevmob;
		new GameObject("SendStats", typeof(SendStats));
		GestionMusique musique = new GameObject("GestionMusique", typeof(GestionMusique), typeof(AudioSource)).GetComponent<GestionMusique>();
		musique.musiqueMenu = Clip("musique_menu", 120);
		musique.musiqueJeu = Clip("musique_jeu", 180);
	}

	static void Menu()
	{
		GameObject canvas = Ui("LoadingCanvas", null);
		Label("TexteChargement", canvas, 102, string.Empty);
		// Starts hidden; it is given to the Loading object below.
		canvas.SetActive(false);
		Loading loading = Son(new GameObject("Loading", typeof(Loading)), "clic").GetComponent<Loading>();
		loading.loadingCanvas = canvas;
		InitMenu init = Son(new GameObject("InitMenu", typeof(InitMenu)), "clic").GetComponent<InitMenu>();
		init.Menu = Ui("Menu", null);
		Bouton("BoutonSettings", init.Menu, true, 0);
		init.boutonAds = Bouton("ButtonAds", init.Menu, true, 0).gameObject;
		init.version = Texte("Version", init.Menu, StoredData.version);
		init.Settings = Ui("Settings", null);
		Label("TitreSettings", init.Settings, 101, string.Empty);
		init.SoundON = Bouton("SoundON", init.Settings, true, 0).gameObject;
		init.SoundOFF = Bouton("SoundOFF", init.Settings, true, 0).gameObject;
		init.MusicON = Bouton("MusicON", init.Settings, true, 0).gameObject;
		init.MusicOFF = Bouton("MusicOFF", init.Settings, true, 0).gameObject;
		init.Store = Ui("Store", null);
		Text statut = Texte("StatusText", init.Store, string.Empty);
		Bouton("BoutonAcheter", init.Store, true, 0);
		init.canvasRating = Ui("CanvasRating", null);
		Texte("TexteRating", init.canvasRating, "Do you like the game?");
		new GameObject("InApp", typeof(InApp)).GetComponent<InApp>().StatusText = statut;
		movePanel panel = Ui("PanelNiveaux", null, typeof(movePanel)).GetComponent<movePanel>();
		panel.showByDefault = true;
		panel.bouger = true;
		Bouton("Niveau1", panel.gameObject, true, 0);
		// For n = 2 to 15 the open button starts disabled with image type n and its "l" image
		// starts hidden; both are set on movePanel by reflection, so fields lvl2 to lvl15 and
		// lvl2l to lvl15l must exist or GetField returns null and SetValue throws.
		for (int n = 2; n <= 15; n++)
		{
			GameObject ouvert = Bouton("Niveau" + n, panel.gameObject, false, n).gameObject;
			GameObject ferme = Ui("Niveau" + n + "l", panel.gameObject, typeof(Image));
			ferme.SetActive(false);
			typeof(movePanel).GetField("lvl" + n).SetValue(panel, ouvert);
			typeof(movePanel).GetField("lvl" + n + "l").SetValue(panel, ferme);
		}
		// Starts disabled, with image type 200.
		panel.btnVillage = Bouton("BoutonVillage", panel.gameObject, false, 200);
		// Les deux zones cachées du mode debug.
		Ui("Debug1", null);
		Ui("Debug2", null);
		new GameObject("InitVillage", typeof(InitVillage));
		new GameObject("MenuCreerCoins", typeof(MenuCreerCoins)).GetComponent<MenuCreerCoins>().PrefabCoins = prefabPiece;
		GameObject decor = new GameObject("Decor", typeof(MeshFilter), typeof(Vertex));
		decor.GetComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0.5f, 0), new Vector3(0, 1, 1) };
	}

	static void Partie(int niveau, bool village, bool raid)
	{
		// Village and raid share the server map, so both stand on qgVillage.
		Vector3 qg = (village || raid) ? qgVillage : qgNiveau;
		GestionJeu g = new GameObject("GestionJeu", typeof(GestionJeu)).GetComponent<GestionJeu>();
		g.isVillage = village;
		g.isVillageEnemy = raid;
		// All nine unit prefabs handed to GestionJeu are the team 1 ones.
		g.peon = P("PrefabsPerso/AOuvrier");
		g.warrior = P("PrefabsPerso/AOrcWarrior1");
		g.archer = P("PrefabsPerso/AOrcArcher");
		g.brut = P("PrefabsPerso/AOrcWarrior2");
		g.gort = P("PrefabsPerso/AOrcWarrior3");
		g.tank = P("PrefabsPerso/AOrcTank");
		g.spy = P("PrefabsPerso/AOrcSpy");
		g.mage = P("PrefabsPerso/AOrcMage");
		g.kaz = P("PrefabsPerso/AOrcKaz");

		GameObject hud = Ui("HUD", null);
		Label("Or", hud, 1, "0");
		Label("Bois", hud, 2, "0");
		Label("Pierre", hud, 3, "0");
		Label("Population", hud, 4, "0/0");
		Texte("txtFPS", hud, string.Empty);
		Texte("txtGrp1", hud, string.Empty);
		Texte("txtGrp2", hud, string.Empty);
		Texte("txtGrp3", hud, string.Empty);
		Texte("TextToDisplay", hud, string.Empty);
		Texte("TextFinPartie", hud, string.Empty);
		// Les doigts du tutoriel, cachés jusqu'à ce qu'une étape les montre : au niveau 1, et dans
		// un raid, où GestionInternet relit l'étape sauvegardée après que GestionJeu l'a mise à 100.
		if (niveau == 1 || raid)
		{
			g.doigtMenuOrc = Ui("DoigtMenuOrc", hud, typeof(Image));
			g.doigtMenuBatiment = Ui("DoigtMenuBatiment", hud, typeof(Image));
			g.doigtPeon = Ui("DoigtPeon", hud, typeof(Image));
			g.doigtHute = Ui("DoigtHute", hud, typeof(Image));
			g.fingerCloseMenuOrc = Ui("FingerClose", hud, typeof(Image));
			foreach (GameObject doigt in new[] { g.doigtMenuOrc, g.doigtMenuBatiment, g.doigtPeon, g.doigtHute, g.fingerCloseMenuOrc }) doigt.SetActive(false);
		}
		Ui("Indice", hud, typeof(Image), typeof(ChangeColor));
		Bouton("ButtonOrc", hud, true, 0);
		Bouton("ButtonConstruction", hud, true, 0);
		Bouton("ButtonPause", hud, true, 0);
		Bouton("btnConfirm", hud, true, 0);
		g.equipe1Tutorial = Ui("Equipe1Tutorial", hud);
		// Active on every level but 1.
		g.equipe1Tutorial.SetActive(niveau != 1);

		g.menuOrc = Ui("MenuOrc", null);
		string[] unites = { "Peon", "Warrior", "Archer", "Brut", "Gort", "Tank", "Spy", "Mage", "Kaz" };
		for (int i = 0; i < 9; i++)
		{
			// Peon and Warrior get no image; the others get 101 + i, so Archer 103 and Kaz 109; Nb
			// labels take types 10 to 18 and Temps labels 20 to 28.
			Bouton("Bouton" + unites[i], g.menuOrc, true, (i < 2) ? 0 : 101 + i);
			Label("Nb" + unites[i], g.menuOrc, 10 + i, "0");
			Label("Temps" + unites[i], g.menuOrc, 20 + i, string.Empty);
		}
		g.menuConstruction = Ui("MenuConstruction", null);
		string[] batiments = { "Hute", "Sawmill", "Tower", "Forge", "Chaudron" };
		for (int i = 0; i < 5; i++)
		{
			Bouton("Bouton" + batiments[i], g.menuConstruction, true, 0);
			// Types 1000 to 1004, in the order Hute to Chaudron.
			Label("Nb" + batiments[i], g.menuConstruction, 1000 + i, string.Empty);
		}
		g.MenuPause = Ui("MenuPause", null);
		Bouton("BoutonReprendre", g.MenuPause, true, 0);
		g.menuWIN = Ui("MenuWIN", null);
		g.menuLOST = Ui("MenuLOST", null);
		// Both end menus hold children with the same names; only the title text differs.
		foreach (GameObject fin in new[] { g.menuWIN, g.menuLOST })
		{
			Texte("Titre", fin, (fin == g.menuWIN) ? "VICTORY" : "DEFEAT");
			Label("Score", fin, 5, "score : 0");
			Label("EnnemisTues", fin, 6, "ENEMIES KILLED : 0");
			Label("UnitesPerdues", fin, 7, "UNITS LOST : 0");
			Bouton("BoutonMenu", fin, true, 0);
		}
		g.BatimentCanvas = Ui("BatimentCanvas", null);
		g.batiment_name = Texte("NomBatiment", g.BatimentCanvas, string.Empty);
		g.batiment_level = Texte("NiveauBatiment", g.BatimentCanvas, string.Empty);
		g.batiment_price = Texte("PrixBatiment", g.BatimentCanvas, string.Empty);
		g.batiment_time = Texte("TempsBatiment", g.BatimentCanvas, string.Empty);
		Bouton("BoutonDetruire", g.BatimentCanvas, true, 0);
		g.QGCanvas = Ui("QGCanvas", null);
		Texte("InfoQG", g.QGCanvas, "QG");
		GameObject chargement = Ui("LoadCanvas", null);
		Label("TexteChargement", chargement, 102, string.Empty);
		Son(new GameObject("Loading", typeof(Loading)), "clic").GetComponent<Loading>().loadingCanvas = chargement;
		SoundManager sons = Son(new GameObject("SoundManager", typeof(SoundManager)), "-").GetComponent<SoundManager>();
		sons.clic1 = Clip("clic1", 0.1f);
		sons.clic2 = Clip("clic2", 0.1f);
		sons.score = Clip("score", 0.1f);

		// Offset from the QG, so on a level it stands at (135, 30, 56).
		GameObject camera = Objet("Main Camera", qg + new Vector3(35, 30, -44), typeof(Camera));
		camera.tag = "MainCamera";
		// Ground on layer 12 with radius 10000; the preview's mask 1 << 12 = 4096 selects this
		// layer.
		GameObject sol = Objet("Sol", Vector3.zero, typeof(Collider));
		sol.layer = 12;
		sol.GetComponent<Collider>().radius = 10000;
		Objet("ZonePerso", qg);
		GameObject quartier = Objet("QG", qg, typeof(ControlBatimentHandler), typeof(TriggerSiege), typeof(Collider));
		// ControlObjHandler.Start looks the QG up by this tag.
		quartier.tag = "BATCAMP";
		// In a raid the QG is an enemy building on layer 11 of team 2, otherwise it sits on layer
		// 0 for team 1.
		quartier.layer = raid ? 11 : 0;
		quartier.GetComponent<Collider>().radius = 8;
		quartier.GetComponent<ControlBatimentHandler>().typeObjet = -1;
		quartier.GetComponent<ControlBatimentHandler>().equipe = raid ? 2 : 1;
		quartier.GetComponent<ControlBatimentHandler>().vie = 1000;
		// Its 5 is added to nbPersoMaxi only when the team is 1, in ControlBatimentHandler.Start.
		quartier.GetComponent<ControlBatimentHandler>().population = 5;
		GameObject preview = Objet("Buildable", qg, typeof(Buildabled), typeof(Renderer), typeof(Collider));
		preview.layer = 2;
		preview.GetComponent<Collider>().radius = 3;
		preview.GetComponent<Buildabled>().layerMask = 1 << 12;
		// Five trees tagged "Arbres", each placed relative to the QG.
		foreach (Vector3 place in new[] { new Vector3(40, 0, -10), new Vector3(45, 0, 5), new Vector3(-40, 0, -15), new Vector3(-45, 0, 10), new Vector3(0, 0, 50) })
		{
			GameObject arbre = Objet("Arbre", qg + place, typeof(TriggerArbre), typeof(Collider));
			arbre.tag = "Arbres";
			arbre.GetComponent<Collider>().radius = 5;
		}

		if (village || raid)
		{
			GestionInternet internet = new GameObject("GestionInternet", typeof(GestionInternet)).GetComponent<GestionInternet>();
			// True only for the player's own village, false in a raid.
			internet.MyVillage = village;
			internet.txtMessage = Texte("Message", hud, string.Empty);
			internet.loadingScreen = Ui("LoadingScreen", null);
			Label("TexteChargement", internet.loadingScreen, 102, string.Empty);
		}
		if (village)
		{
			Bouton("ButtonAttack", hud, false, 0);
			Label("Trophees", hud, 114, "trophy:0");
			g.VillageName = Ui("VillageName", null);
			Texte("TexteVillageName", g.VillageName, "ENTER YOUR NAME");
			g.InfoAttack = Ui("InfoAttack", null);
			Texte("TexteAttaque", g.InfoAttack, "YOUR VILLAGE HAS BEEN ATTACKED");
		}
		else if (raid)
		{
			Label("NomAdversaire", hud, 110, string.Empty);
			Label("OrAdversaire", hud, 111, "0");
			Label("BoisAdversaire", hud, 112, "0");
			Label("UnitesAdversaire", hud, 113, "0");
		}
		else
		{
			// Level 1 starts with three huts, the others with one; level 2 with a tower.
			for (int i = 0; i < ((niveau == 1) ? 3 : 1); i++) Placer("BatimentPrefab/Hute", qg + new Vector3(-20, 0, 15 * i - 10));
			if (niveau == 2) Placer("BatimentPrefab/Tower", qg + new Vector3(15, 0, 25));
			// The enemy's camp, stronger with each level.
			Vector3 camp = qg + new Vector3(0, 0, 150);
			Placer("BatimementEnemy/HuteB", camp);
			// The enemy tower appears from level 3.
			if (niveau >= 3) Placer("BatimementEnemy/TowerB", camp + new Vector3(15, 0, -5));
			Placer("PrefabsPersoEnemy/BOuvrier", camp + new Vector3(-10, 0, 5));
			// Level n brings n warriors spaced 3 apart and n / 2 archers by integer division:
			// level 5 gives 5 and 2, level 1 gives 1 and none.
			for (int i = 0; i < niveau; i++) Placer("PrefabsPersoEnemy/BOrcWarrior1", camp + new Vector3(3 * i - 10, 0, -15));
			for (int i = 0; i < niveau / 2; i++) Placer("PrefabsPersoEnemy/BOrcArcher", camp + new Vector3(3 * i - 10, 0, -10));
		}
	}
}
