/*
 * Holds the state of a dialog where a team confirms its on-court entries. It is built from a
 * ConfirmationEntreesJeuEventArgs: the buffered incidents are copied into an observable collection
 * wrapped by a CollectionViewSource, and three verification flags are exposed with matching icon
 * paths. A coach signature block must be completed before Valider can run. Valider sends
 * NouvelleValidationCancel, copies the signature into the event and then hands the event to the
 * team's EvtConfirmationEntreesJeu. Annuler only sends the cancel message.
 */
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace Basket2.ViewModel
{
    internal class ValidationViewModel : ViewModelBase
    {
        RelayCommand _validerCommand;
        RelayCommand _annulerCommand;
        BlocSignatureViewModel _blocSignEntraineur;
        ConfirmationEntreesJeuEventArgs _evtCEJ;
        UpdateObservableCollection<EvenementViewModel> _incidents;

        public ValidationViewModel(ConfirmationEntreesJeuEventArgs evtCEJ, EquipeJeuTabViewModel equipeVM)
        {
            _evtCEJ = evtCEJ;
            EquipeVM = equipeVM;
            _incidents = new UpdateObservableCollection<EvenementViewModel>();
            // Each buffered item's Value is wrapped in an EvenementViewModel, keeping the buffer's
            // order.
            foreach (ValueAndText<AnomalieEventArgs> eventArgs in _evtCEJ.BufferIncident)
            {
                Incidents.Add(new EvenementViewModel(eventArgs.Value));
            }
            EquipeEvenements = new CollectionViewSource();
            // The view binds through this source, which reads from the incident collection.
            EquipeEvenements.Source = _incidents;
            // The signature block is marked Modality.Must; its IsCompleted flag is what CanValider
            // returns.
            _blocSignEntraineur = new BlocSignatureViewModel(evtCEJ.Rencontre, "Entraîneur", Modality.Must, false);
        }

        public bool VerifStatutJoueursOK { get { return _evtCEJ.VerifStatutJoueurOK; } }
        public bool VerifReglementOK { get { return _evtCEJ.VerifReglementOK; } }
        public bool VerifStatutEntraineurOK { get { return _evtCEJ.VerifStatutEntraineurOK; } }

        public Biblio.UpdateObservableCollection<EvenementViewModel> Incidents
        {
            get { return _incidents; }
        }

        public CollectionViewSource EquipeEvenements { get; private set; }
        
        public EquipeJeuTabViewModel EquipeVM { get; private set; }

        public EquipeAB LettreEquipe
        {
            get
            {
                // EquipeAB.None when the event carries no team.
                return _evtCEJ.Equipe != null ? _evtCEJ.Equipe.LettreEquipe : EquipeAB.None;
            }
        }

        public ICommand ValiderCommand
        {
            get
            {
                if (_validerCommand == null)
                {
                    _validerCommand = new RelayCommand(
                        param => this.Valider(),
                        param => this.CanValider
                    );
                }
                return _validerCommand;
            }
        }

        public ICommand AnnulerCommand
        {
            get
            {
                if (_annulerCommand == null)
                {
                    _annulerCommand = new RelayCommand(
                        param => this.Annuler(),
                        param => this.CanAnnuler
                    );
                }
                return _annulerCommand;
            }
        }

        public string ImageStatutJ
        {
            get
            {
                // Check-mark icon when the check passed, triangle icon otherwise; the same rule
                // applies to the two icons below.
                return this.VerifStatutJoueursOK ? @"/Basket2;Component/View/Images/Boutons/Validate_icon.png" : @"/Basket2;Component/View/Images/Boutons/triangle.png";
            }
        }

        public string ImageReglement
        {
            get
            {
                return this.VerifReglementOK ? @"/Basket2;Component/View/Images/Boutons/Validate_icon.png" : @"/Basket2;Component/View/Images/Boutons/triangle.png";
            }
        }

        public string ImageStatutE
        {
            get
            {
                return this.VerifStatutEntraineurOK ? @"/Basket2;Component/View/Images/Boutons/Validate_icon.png" : @"/Basket2;Component/View/Images/Boutons/triangle.png";
            }
        }

        public BlocSignatureViewModel BlocSignatureEntraineur
        {
            get
            {
                return _blocSignEntraineur;
            }
        }
        
        public void Valider()
        {
            Mediator.Instance.SendMessage(Properties.Strings.NouvelleValidationCancel, null);
            // The signature must be copied into the event before the team processes it, since the
            // team receives the event itself.
            _evtCEJ.SignatureEntraineur = BlocSignatureEntraineur.Signature;
            // Uses _evtCEJ.Equipe directly, which LettreEquipe treats as possibly null.
            _evtCEJ.Equipe.EvtConfirmationEntreesJeu(_evtCEJ);
        }

        public void Annuler()
        {
            Mediator.Instance.SendMessage(Properties.Strings.NouvelleValidationCancel, null);
        }

        protected bool CanValider
        {
            get
            {
                // Validation stays disabled until the coach signature block reports completion.
                return _blocSignEntraineur.IsCompleted;
            }
        }

        protected bool CanAnnuler
        {
            get
            {
                return true;
            }
        }

        public bool DisplayRemarks
        {
            get
            {
                // Remarks are shown only when the rules leave disableRemarks null.
                return _evtCEJ.Rencontre.Reglement.regles.disableRemarks == null;
            }
        }

        public GridLength ListHeight
        {
            get
            {
                // 150 pixels when remarks are shown, 0 otherwise, which collapses the row.
                return new GridLength(DisplayRemarks ? 150 : 0, GridUnitType.Pixel);
            }
        }
    }
}
