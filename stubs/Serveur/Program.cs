// Stand-in for the game's server (the real server is not available): console entry point.
using System;
using System.Threading;

namespace Serveur
{
	internal static class Program
	{
		// dotnet run --project stubs/Serveur [-- portBase [portHttp]]
		private static int Main(string[] args)
		{
			int portBase = 9500;
			int portHttp = 80;
			if ((args.Length > 0 && !int.TryParse(args[0], out portBase))
				|| (args.Length > 1 && !int.TryParse(args[1], out portHttp)))
			{
				Console.Error.WriteLine("Usage : Serveur [portBase [portHttp]]");
				return 1;
			}

			using (ServeurJeu serveur = new ServeurJeu(portBase, portHttp))
			{
				serveur.Demarrer();
				Console.WriteLine("Serveur en ecoute sur 127.0.0.1 : UDP " + portBase + "-" + (portBase + 9)
					+ (portHttp != 0 ? ", HTTP " + portHttp : ", pas de HTTP") + " (quitter pour arreter)");

				bool premiere = true;
				while (true)
				{
					string ligne = Console.ReadLine();
					if (ligne == null)
					{
						// Console, or no input at all (e.g. started in background): run until Ctrl+C
						if (premiere || !Console.IsInputRedirected)
							new ManualResetEvent(false).WaitOne();
						break; // redirected input has ended
					}
					premiere = false;
					if (ligne.Trim() == "quitter")
						break;
				}
			}
			return 0;
		}
	}
}
