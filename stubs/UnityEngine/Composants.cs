// Stand-in for the game engine's media components (sound, legacy text, renderer, mesh, font,
// sprite) and its web requests (WWW, WWWForm): no renderer or sound device is available here, so a
// sound is a printed line; the web requests are real HTTP.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play() { Moteur.Ecrire("son: " + (clip == null ? "-" : clip.name)); }
		public void Stop() { Moteur.Ecrire("son: stop"); }
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
		public int fontSize;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Color[] colors = new Color[0];
	}

	public class MeshFilter : Component
	{
		public Mesh mesh = new Mesh();
	}

	public class Font : Object { }

	public class Sprite : Object { }

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> champs = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { champs.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// Sent at once on a thread of its own; a coroutine that yields it resumes once it is done.
	public sealed class WWW
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(10) };
		volatile bool fini;
		public string text = string.Empty;
		public string error;
		public bool isDone { get { return fini; } }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage r = form == null ? await client.GetAsync(url)
						: await client.PostAsync(url, new FormUrlEncodedContent(form.champs));
					text = await r.Content.ReadAsStringAsync();
					if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
				catch (Exception e)
				{
					error = e.Message;
				}
				fini = true;
			});
		}
	}
}
