/*
 * Wraps one signature record of a match as a bindable block, exposing its ink strokes, refusal
 * flag and entered code. Whether the block is enabled and complete comes from a Modality value
 * fixed at construction. Each change made through Effacer, RefusSignature or Code goes through
 * OnAllPropertyChanged, so bound controls re-read strokes, enabled state and completion together.
 */
using System.Windows.Input;
using Basket2.Biblio;
using JetBrains.Annotations;

namespace Basket2.ViewModel
{
    [UsedImplicitly]
    class BlocSignatureViewModel : ViewModelBase
    {
        private readonly Model.Signature _signature;
        private Model.Rencontre _rencontre;
        
        private string _header;
        private Modality _modality;
        private bool _canRefuse;

        private RelayCommand _effacerCommand; 

        /// <summary>
        /// Without a supplied signature, a new empty Model.Signature is created and owned by this
        /// block.
        /// </summary>
        public BlocSignatureViewModel(Model.Rencontre r, string header, Modality modality, bool canRefuse)
            : this(r, header, modality, canRefuse, new Model.Signature())
        {
        }

        public BlocSignatureViewModel(Model.Rencontre r, string header, Modality modality, bool canRefuse, Model.Signature signature)
        {
            _signature = signature;
            _rencontre = r;
            _header = header;
            _modality = modality;
            _canRefuse = canRefuse;
        }

        /// <summary>
        /// The bool overload first chains with Modality.Must and then overwrites it: true gives
        /// Must, false gives Can, so Cannot can't be reached through this constructor.
        /// </summary>
        public BlocSignatureViewModel(Model.Rencontre r, string header, bool modality, bool canRefuse, Model.Signature signature)
            : this(r, header, Modality.Must, canRefuse, signature)
        {
            _modality = modality ? Modality.Must : Modality.Can;
        }

        public BlocSignatureViewModel(Model.Rencontre r, string header, bool modality, bool canRefuse)
            : this(r, header, modality, canRefuse, new Model.Signature())
        {
        }

        public ICommand EffacerCommand
        {
            get
            {
                // The command is built once on first read and reused; its CanExecute re-reads
                // CanEffacer on each query.
                return _effacerCommand ??
                       (_effacerCommand = new RelayCommand(_ => Effacer(), _ => CanEffacer));
            }
        }
        
        private void Effacer()
        {
            _signature.Stroke.Clear();
            OnAllPropertyChanged();
        }

        private bool CanEffacer
        {
            // Erasing needs an enabled block and at least one stroke, so with zero strokes the
            // command is disabled.
            get { return IsEnabled && _signature.Stroke.Count > 0; }
        }

        public string Header
        {
            get { return _header;}
        }

        public bool CanRefuse
        {
            get { return _canRefuse; }
        }

        public Model.Signature Signature
        {
            get { return _signature; }
        }

        public System.Windows.Ink.StrokeCollection Strokes
        {
            get { return _signature.Stroke; }
            set 
            { 
                _signature.Stroke.Clear();
                // The existing collection is emptied and refilled with the strokes of the given
                // one, so the signature keeps the same StrokeCollection instance that other
                // bindings already hold.
                _signature.Stroke.Add(value);
                OnPropertyChanged("Strokes"); 
            }
        }

        public bool RefusSignature
        {
            get { return _signature.RefusSignature; }
            set
            {
                // Change value only on effective Change
                if (_signature.RefusSignature != value)
                {
                    // Toggling refusal either way throws away any drawn strokes, then notifies
                    // every dependent, since InputsEnabled and IsCompleted change with it.
                    _signature.RefusSignature = value;
                    _signature.Stroke.Clear();
                    OnAllPropertyChanged();
                }
            }
        }

        public bool InputsEnabled
        {
            // Drawing is off when the block is disabled or the signature was refused.
            get { return IsEnabled && !_signature.RefusSignature; }
        }

        public bool IsEnabled
        {
            // Only Can and Must enable the block; Cannot and any other value disable it.
            get { return (_modality == Modality.Can || _modality == Modality.Must); }
        }

        public bool IsCompleted
        {
            get
            {
                // Must counts as complete only once AttenteSignature() is false. Can and Cannot
                // count as complete even with nothing signed. Any unlisted enum value counts as
                // incomplete.
                switch (_modality)
                {
                    case Modality.Must:
                        return !_signature.AttenteSignature();
                    case Modality.Can:
                        return true;
                    case Modality.Cannot:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool IsPasswordValid
        {
            // Only the crypted field is checked; the raw code assigned through Code is not looked
            // at here.
            get { return _signature.codeCrypted != null; }
        }

        public string Code
        {
            set
            {
                // Write-only: the raw code is stored and all dependents are notified, so bindings
                // re-read IsPasswordValid afterwards.
                _signature.code = value;
                OnAllPropertyChanged();
            }
        }

        public void OnAllPropertyChanged()
        {
            // Header and CanRefuse are fixed at construction and are left out of this list.
            OnPropertyChanged("Strokes");
            OnPropertyChanged("CanEffacer");
            OnPropertyChanged("IsPasswordValid"); 
            OnPropertyChanged("RefusSignature");
            OnPropertyChanged("InputsEnabled");
            OnPropertyChanged("IsCompleted");
        }


    }
}
