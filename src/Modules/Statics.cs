using Basket2.Modules.Backup;

namespace Basket2.Modules
{
    static class Statics
    {
        /// <summary>
        /// Appelé à la fermeture du programme : arrête le fil des sauvegardes automatiques, qui
        /// efface alors les fichiers de récupération.
        /// </summary>
        public static void close()
        {
            AutoBackup.getInstance().stopThread();
        }
    }
}
