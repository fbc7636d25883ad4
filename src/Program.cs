using System.IO.Compression;

namespace Updater
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Mise à jour en cours...");

            // Arguments beyond the third are ignored.
            if (args.Length < 3)
            {
                Console.WriteLine("Usage: Updater <zipPath> <extractPath> <launcherPath>");
                return;
            }

            string zipPath = args[0];
            // Existing files here are overwritten by the extraction.
            string extractPath = args[1];
            string launcherPath = args[2];

            // Any failure below stops the remaining steps. If extraction throws, the ZIP is kept
            // and the launcher is not restarted.
            try
            {
                // Vérifie si le ZIP existe
                if (!File.Exists(zipPath))
                {
                    Console.WriteLine("Erreur : Le fichier ZIP n'existe pas.");
                    return;
                }

                // Attend que le launcher se ferme avant de continuer
                Thread.Sleep(2000);

                // Extraction du fichier ZIP
                ZipFile.ExtractToDirectory(zipPath, extractPath, true);

                // Supprime le ZIP après extraction
                File.Delete(zipPath);

                // Relance le launcher mis à jour
                System.Diagnostics.Process.Start(launcherPath);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Erreur lors de la mise à jour : " + ex.Message);
            }

            // This line also runs after a caught exception, but not after the early returns for
            // bad usage or a missing ZIP.
            Console.WriteLine("Mise à jour terminée.");
        }
    }
}
