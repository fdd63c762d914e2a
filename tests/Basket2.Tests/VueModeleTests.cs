/*
 * Tests view models that need no match by running their commands and catching the Mediator
 * messages they send. Each test registers its handlers before acting and unregisters them in a
 * finally block, so a failing assertion leaves no handler behind for later tests. The options test
 * also restores ConfigLocale.userPath at the end.
 */
using System;
using Basket2.Biblio;
using Basket2.Model.Licencies;
using Basket2.Modules.Configuration;
using Basket2.Properties;
using Basket2.ViewModel;
using Xunit;

namespace Basket2.Tests
{
    /// <summary>
    /// Les ViewModels qui ne demandent pas de rencontre (leur constructeur crée sinon des
    /// signatures WPF) : leurs commandes passent par le Mediator comme dans le programme.
    /// </summary>
    public class VueModeleTests
    {
        [Fact]
        public void Les_options_enregistrent_le_dossier_choisi_et_ferment_la_fenetre()
        {
            string dossierAvant = ConfigLocale.userPath;
            int fermetures = 0;
            Action<object> fermer = p => fermetures++;
            // The folder-choice handler gets an Action<string> callback as its parameter and calls
            // it with a fixed path, so no dialog opens.
            Action<object> choisirDossier = p => ((Action<string>)p)("/tmp/matchs");
            Mediator.Instance.Register(Strings.ConfigurationCancel, fermer);
            Mediator.Instance.Register(Strings.OuvrirDossierCommand, choisirDossier);
            try
            {
                ConfigurationViewModel options = new ConfigurationViewModel();
                options.ParcourirCommand.Execute(null);
                Assert.Equal("/tmp/matchs", options.WorkingDirectoryPath);
                // Browsing changes only the view model's path; the shared setting is written on
                // validation.
                Assert.Equal(dossierAvant, ConfigLocale.userPath);

                options.ValiderCommand.Execute(null);
                Assert.Equal("/tmp/matchs", ConfigLocale.userPath);
                Assert.Equal(1, fermetures);

                // Fermer ne garde pas la saisie.
                ConfigurationViewModel autres = new ConfigurationViewModel();
                autres.WorkingDirectoryPath = "/tmp/ailleurs";
                // Closing sends the same close message, so the counter reaches 2, but the typed
                // path is not saved.
                autres.FermerCommand.Execute(null);
                Assert.Equal("/tmp/matchs", ConfigLocale.userPath);
                Assert.Equal(2, fermetures);
            }
            finally
            {
                Mediator.Instance.Unregister(Strings.ConfigurationCancel, fermer);
                Mediator.Instance.Unregister(Strings.OuvrirDossierCommand, choisirDossier);
                // Restoring the setting keeps the shared static value unchanged for other tests.
                ConfigLocale.userPath = dossierAvant;
            }
        }

        [Fact]
        public void Un_joueur_sur_le_banc_est_classe_remplacant()
        {
            MembreEquipeViewModel joueur = new MembreEquipeViewModel(new Joueur());
            // A player not in play is ordered as a substitute, and setting IsEnJeu moves it to the
            // in-play order.
            Assert.Equal(OdresJeu.JoueurRemplacant, joueur.OrdreJeu);

            joueur.IsEnJeu = true;
            Assert.Equal(OdresJeu.JoueurEnJeu, joueur.OrdreJeu);
        }

        [Fact]
        public void Imprimer_un_document_envoie_son_chemin()
        {
            string imprime = null;
            Action<object> imprimer = p => imprime = (string)p;
            Mediator.Instance.Register(Strings.ImprimerCommand, imprimer);
            try
            {
                // The print command sends the third constructor argument, the full path, as the
                // message parameter.
                new PdfDocEntryViewModel("Feuille de marque", "Feuille_de_Marque_[X].pdf", "/tmp/X/Feuille_de_Marque_[X].pdf").PrintOutCommand.Execute(null);
            }
            finally
            {
                Mediator.Instance.Unregister(Strings.ImprimerCommand, imprimer);
            }
            Assert.Equal("/tmp/X/Feuille_de_Marque_[X].pdf", imprime);
        }
    }
}
