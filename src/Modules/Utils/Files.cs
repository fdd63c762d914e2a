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
    }
}
