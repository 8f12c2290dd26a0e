// Stand-in for the game engine's services (Application, Screen, Time, Input, PlayerPrefs,
// SystemInfo, Resources, Debug, Physics, NavMesh, Camera): no engine, screen, renderer or device is
// available here, so the screen is a fixed 800x480 one, input comes from the start (lanceur) and
// the physics are spheres over a ground plane at y = 0.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum SystemLanguage { English, French, Russian, Spanish }
	public enum KeyCode { None, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isMobilePlatform { get { return false; } }
		public static int targetFrameRate;
		public static bool runInBackground;

		// From the LANG variable: fr, ru and es, else English.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
				if (lang.StartsWith("fr")) return SystemLanguage.French;
				if (lang.StartsWith("ru")) return SystemLanguage.Russian;
				if (lang.StartsWith("es")) return SystemLanguage.Spanish;
				return SystemLanguage.English;
			}
		}

		// The scene is built through the start at the end of the frame.
		public static void LoadLevel(string name) { Moteur.DemanderScene(name); }

		public static void OpenURL(string url) { Moteur.Ecrire("ouvre: " + url); }

		public static void Quit()
		{
			PlayerPrefs.Save();
			Moteur.quitter = true;
		}

		// Nothing renders here: the capture is a blank image of one pixel.
		public static void CaptureScreenshot(string filename, int superSize)
		{
			File.WriteAllBytes(filename, new byte[] {
				137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 1, 0, 0, 0, 1, 8, 0, 0, 0, 0,
				58, 126, 155, 85, 0, 0, 0, 10, 73, 68, 65, 84, 120, 156, 99, 248, 15, 0, 1, 1, 1, 0, 177, 56, 246, 20,
				0, 0, 0, 0, 73, 69, 78, 68, 174, 66, 96, 130 });
			Moteur.Ecrire("capture: " + filename);
		}
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 480; } }
		public static float dpi { get { return 160f; } }
		public static bool fullScreen;
		public static int sleepTimeout;
	}

	public static class Time
	{
		// Each frame is 1/30 s of game time, times timeScale.
		public const float pas = 1f / 30f;
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
		public static float timeSinceLevelLoad;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> touches = new HashSet<KeyCode>();
		static bool clic;
		public static Vector3 mousePosition;

		// Fed by the start: down for the next frame only.
		public static void Appuyer(KeyCode touche) { touches.Add(touche); }
		public static void Cliquer() { clic = true; }

		public static bool GetKeyDown(KeyCode key) { return touches.Contains(key); }
		public static bool GetKey(KeyCode key) { return touches.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && clic; }

		internal static void FinDeFrame()
		{
			touches.Clear();
			clic = false;
		}
	}

	// Kept in a text file of the working folder, so a restart keeps them.
	public static class PlayerPrefs
	{
		const string fichier = "PlayerPrefs.txt";
		static Dictionary<string, string> valeurs;

		static Dictionary<string, string> Valeurs()
		{
			if (valeurs == null)
			{
				valeurs = new Dictionary<string, string>();
				if (File.Exists(fichier))
				{
					foreach (string ligne in File.ReadAllLines(fichier))
					{
						int i = ligne.IndexOf('\t');
						if (i > 0) valeurs[ligne.Substring(0, i)] = ligne.Substring(i + 1);
					}
				}
			}
			return valeurs;
		}

		internal static void Recharger() { lock (fichier) { valeurs = null; } }

		public static int GetInt(string key)
		{
			lock (fichier)
			{
				string v;
				int n;
				return Valeurs().TryGetValue(key, out v) && int.TryParse(v, out n) ? n : 0;
			}
		}
		public static string GetString(string key)
		{
			lock (fichier)
			{
				string v;
				return Valeurs().TryGetValue(key, out v) ? v : string.Empty;
			}
		}
		public static void SetInt(string key, int value) { lock (fichier) { Valeurs()[key] = value.ToString(); } }
		public static void SetString(string key, string value) { lock (fichier) { Valeurs()[key] = value; } }

		public static void Save()
		{
			lock (fichier)
			{
				List<string> lignes = new List<string>();
				foreach (KeyValuePair<string, string> p in Valeurs()) lignes.Add(p.Key + "\t" + p.Value);
				File.WriteAllLines(fichier, lignes);
			}
		}
	}

	public static class SystemInfo
	{
		// The machine's id.
		public static string deviceUniqueIdentifier
		{
			get
			{
				foreach (string f in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
				{
					if (File.Exists(f)) return File.ReadAllText(f).Trim();
				}
				return Environment.MachineName;
			}
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> ressources = new Dictionary<string, Object>();

		// The start registers each prefab, font or clip under the path that the scripts load.
		public static void Enregistrer(string path, Object obj) { ressources[path] = obj; }
		internal static void Vider() { ressources.Clear(); }

		public static Object Load(string path)
		{
			Object o;
			return ressources.TryGetValue(path, out o) ? o : null;
		}
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Moteur.Ecrire(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Moteur.Ecrire("Erreur: " + message); }
	}

	public static class GUIUtility
	{
		public static int hotControl;
	}

	// A sphere: overlapping colliders get OnTriggerEnter once, then OnTriggerStay each frame.
	public class Collider : Component
	{
		public float radius = 0.5f;
	}

	public static class Physics
	{
		static readonly HashSet<long> ignorees = new HashSet<long>();
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			foreach (long cle in new[] { (long)layer1 << 32 | (uint)layer2, (long)layer2 << 32 | (uint)layer1 })
			{
				if (ignore) ignorees.Add(cle);
				else ignorees.Remove(cle);
			}
		}

		internal static void Reinitialiser()
		{
			ignorees.Clear();
			contacts.Clear();
		}

		internal static void Contacts(List<GameObject> objets)
		{
			List<Collider> colliders = new List<Collider>();
			foreach (GameObject go in objets)
			{
				Collider c = go.activeInHierarchy ? go.GetComponent<Collider>() : null;
				if (c != null) colliders.Add(c);
			}
			HashSet<(Collider, Collider)> nouveaux = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (ignorees.Contains((long)a.gameObject.layer << 32 | (uint)b.gameObject.layer)) continue;
					if (Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius) nouveaux.Add((a, b));
				}
			}
			HashSet<(Collider, Collider)> anciens = contacts;
			contacts = nouveaux;
			foreach ((Collider a, Collider b) in nouveaux)
			{
				string message = anciens.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				if (a && b) Moteur.Envoyer(a.gameObject, message, b);
				if (a && b) Moteur.Envoyer(b.gameObject, message, a);
			}
		}

		// Meets the ground plane y = 0.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			if (ray.direction.y >= 0 || ray.origin.y <= 0) return false;
			float distance = ray.origin.y / -ray.direction.y;
			if (distance > maxDistance) return false;
			hitInfo.point = ray.GetPoint(distance);
			hitInfo.distance = distance;
			return true;
		}
	}

	public struct NavMeshHit
	{
		public Vector3 position;
	}

	public static class NavMesh
	{
		// All the ground is walkable.
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit { position = sourcePosition };
			return true;
		}
	}

	// Looks straight down: a screen point maps to the ground below the camera.
	public class Camera : Behaviour
	{
		public float unitesParPixel = 0.1f;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = transform.position + new Vector3((position.x - Screen.width / 2f) * unitesParPixel, 0, (position.y - Screen.height / 2f) * unitesParPixel);
			return new Ray(p, new Vector3(0, -1, 0));
		}
	}
}
