using System;
using System.IO;

namespace Basket2.Modules.Utils
{
    public static class Files
    {
        /// <summary>
        /// Supprime le fichier s'il existe ; une erreur est ignorée.
        /// </summary>
        public static void TryDelete(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (IOException) { }
            catch (System.UnauthorizedAccessException) { }
        }

        /// <summary>
        /// Chemin du PDF sous un nom qui finit par .pdf : les documents générés sont des .tmp, que ni
        /// la visionneuse ni l'application d'impression ne prennent pour des PDF. Ils sont copiés
        /// à côté, en .tmp.pdf.
        /// </summary>
        public static string AvecExtensionPdf(string path)
        {
            if (path.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                return path;
            }
            File.Copy(path, path + ".pdf", true);
            return path + ".pdf";
        }
    }
}
