using System;

namespace Basket2.Biblio
{
    /// <summary>
    /// Paramètre des boîtes d'enregistrement de MainWindow : nom proposé et action appelée avec le
    /// chemin choisi.
    /// </summary>
    public class SaveFileDialogParam
    {
        public string CheminParDefaut { get; private set; }
        public Action<string> Action { get; private set; }

        public SaveFileDialogParam(string cheminParDefaut, Action<string> action)
        {
            CheminParDefaut = cheminParDefaut;
            Action = action;
        }
    }
}
