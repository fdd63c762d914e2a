/*
 * Holds the shared base for the signature dialogs: it builds two captain blocks and three referee
 * blocks for one Rencontre and exposes cached Valider/Annuler commands. Subclasses override
 * Valider, Annuler and CanValider. The ValiderCommand asks CanValider at each query, so the button
 * follows the blocks' IsCompleted state.
 */
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Licencies;

namespace Basket2.ViewModel
{
    /// <summary>
    /// Base for signature dialogs; Valider and Annuler do nothing unless overridden.
    /// </summary>
    class SignatureViewModel:ViewModelBase
    {
        protected BlocSignatureViewModel _blocSignCapA;
        protected BlocSignatureViewModel _blocSignCapB;
        protected BlocSignatureViewModel _blocSignArbitre;
        protected BlocSignatureViewModel _blocSignAideArbitre1;
        protected BlocSignatureViewModel _blocSignAideArbitre2;
        private RelayCommand _validerCommand;
        private RelayCommand _annulerCommand;
        /// <summary>
        /// True when an AideArbitre2 appears among the match's officials.
        /// </summary>
        private bool _DeuxArb;

        protected Rencontre _rencontre;

        /// <summary>
        /// The captain blocks use the caller's modality and pass true as their last argument, while
        /// the referee blocks pass false.
        /// </summary>
        public SignatureViewModel(Rencontre r,Modality signCapNeeded)
        {
            _rencontre = r;
            _blocSignCapA = new BlocSignatureViewModel(_rencontre, "Capitaine A", signCapNeeded,true);
            _blocSignCapB = new BlocSignatureViewModel(_rencontre, "Capitaine B", signCapNeeded,true);
            // Each referee block is told whether an official of that function is listed in
            // Encadrants.
            _blocSignArbitre = new BlocSignatureViewModel(_rencontre, "Arbitre 1",
                _rencontre.Encadrants.Exists(x => x.Fonction == TypeFonctionEncadrant.Arbitre), false);
            _blocSignAideArbitre1 = new BlocSignatureViewModel(_rencontre, "Arbitre 2",
                _rencontre.Encadrants.Exists(x => x.Fonction == TypeFonctionEncadrant.AideArbitre1), false);
            _blocSignAideArbitre2 = new BlocSignatureViewModel(_rencontre, "Arbitre 3",
                _rencontre.Encadrants.Exists(x => x.Fonction == TypeFonctionEncadrant.AideArbitre2), false);
            _DeuxArb = _rencontre.Encadrants.Exists(e => e.Fonction == TypeFonctionEncadrant.AideArbitre2);
        }

        /// <summary>
        /// Created on first access and reused, so the view binds to one command instance.
        /// </summary>
        public ICommand AnnulerCommand
        {
            get
            {
                if (_annulerCommand == null)
                {
                    _annulerCommand = new RelayCommand((param) =>
                    {
                        Annuler();
                    }, (param) => true);
                }
                return _annulerCommand;
            }
        }

        /// <summary>
        /// CanExecute calls the virtual CanValider, so an override in a subclass takes effect.
        /// </summary>
        public ICommand ValiderCommand
        {
            get
            {
                if (_validerCommand == null)
                {
                    _validerCommand = new RelayCommand((param) =>
                    {
                        Valider(param);
                    }, (param) =>
                    { 
                        return CanValider;
                    });
                }
                return _validerCommand;
            }
        }

        public BlocSignatureViewModel BlocSignatureCapA
        {
            get { return _blocSignCapA; }
        }

        public BlocSignatureViewModel BlocSignatureCapB
        {
            get { return _blocSignCapB; }
        }

        public BlocSignatureViewModel BlocSignatureArbitre
        {
            get { return _blocSignArbitre; }
        }

        public BlocSignatureViewModel BlocSignatureAideArbitre1
        {
            get { return _blocSignAideArbitre1; }
        }
        public BlocSignatureViewModel BlocSignatureAideArbitre2
        {
            get { return _blocSignAideArbitre2; }
        }

        public virtual void Valider(object parameter) { }
        public virtual void Annuler() { }

        /// <summary>
        /// All five blocks must report IsCompleted.
        /// </summary>
        public virtual bool CanValider
        {
            get
            {
                return _blocSignCapA.IsCompleted
                       && _blocSignCapB.IsCompleted
                       && _blocSignArbitre.IsCompleted
                    && _blocSignAideArbitre1.IsCompleted
                    && _blocSignAideArbitre2.IsCompleted;
            }
        }
    }
}
