/*
 * Feeds the history tab: each event in the match's Historique is wrapped in an EvenementViewModel
 * and kept in one collection. That collection is shown through a CollectionViewSource sorted by
 * descending ID and filtered by event type, phase, and team or player. The constructor subscribes
 * to the history's add and remove events, builds the collection, and hands the same instance to
 * the general and per-team history view models. Each filter setter stores its value and refreshes
 * the view, which re-runs EventsFilter on every item. A GetLabel extension reads an enum value's
 * Description attribute for the phase list.
 */
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace Basket2.ViewModel
{
    class HistoTabViewModel : TabViewModel< GeneralHistoTabViewModel>
    {
        #region Fields

        /// <summary>
        /// Holds null, an Equipe or a Joueur, and EventsFilter checks its runtime type to choose
        /// between the team test and the player test.
        /// </summary>
        private object _playerFilter;
        /// <summary>
        /// Retourne ou affecte les valeurs de filtre de joueur (null si pas de filtre, instance de Equipe ou de Joueur sinon).
        /// </summary>
        public IEnumerable<KeyValuePair<object, string>> PlayerFilterValues
        {
            get
            {
                // Rebuilt on each read: the no-filter entry comes first, then team A followed by
                // its players indented with jersey number and name, then team B in the same way.
                var values = new List<KeyValuePair<object, string>>();
                values.Add(new KeyValuePair<object, string>(null, "Toutes les équipes"));
                values.Add(new KeyValuePair<object, string>(_rencontre.EquipeA, "Equipe A (" + _rencontre.EquipeA.Nom + ")"));
                foreach (Joueur joueur in _rencontre.EquipeA.Joueurs)
                    values.Add(new KeyValuePair<object, string>(joueur, "   "+ joueur.NumMaillot + " " + joueur.NomP));
                values.Add(new KeyValuePair<object, string>(_rencontre.EquipeB, "Equipe B (" + _rencontre.EquipeB.Nom + ")"));
                foreach (Joueur joueur in _rencontre.EquipeB.Joueurs)
                    values.Add(new KeyValuePair<object, string>(joueur, "   " + joueur.NumMaillot + " " + joueur.NomP));
                return values;
            }
        }
        public object PlayerFilter
        {
            get { return _playerFilter; }
            set
            {
                _playerFilter = value;
                OnPropertyChanged("PlayerFilter");
                // Refresh re-runs the view's filter over every item, so the list matches the new
                // value at once.
                FilteredEventsSource.View.Refresh();
            }
        }

        private Phase _phaseFilter;
        /// <summary>
        /// Retourne ou affecte les valeurs de filtre de phase.
        /// </summary>
        public IEnumerable<KeyValuePair<Phase, string>> PhaseFilterValues
        {
            // One entry per Phase value, labelled by its Description attribute; for example,
            // Periode1 gives "Mi-temps 1".
            get { return Enum.GetValues(typeof(Phase)).OfType<Phase>().Select(p => new KeyValuePair<Phase, string>(p, p.GetLabel())); }
        }
        public Phase PhaseFilter
        {
            get { return _phaseFilter; }
            set
            {
                _phaseFilter = value;
                OnPropertyChanged("PhaseFilter");
                FilteredEventsSource.View.Refresh();
            }
        }

        private Type _typeFilter;
        /// <summary>
        /// Retourne ou affecte les valeurs de filtre (null si pas de filtre).
        /// </summary>
        public IEnumerable<KeyValuePair<Type, string>> TypeFilterValues
        {
            get
            {
                // Lists each BaseEventArgs subclass in that assembly that has a public GetLabel
                // method. The method is invoked with no target and no arguments, as a static
                // method, and types whose label is null are dropped. Only the subclass entries are
                // sorted by label; the null entry stays first because Union keeps the order of the
                // first sequence.
                return
                    new[] { new KeyValuePair<Type, string>(null, "Tous les types") }
                        .Union(typeof(BaseEventArgs).Assembly.GetTypes()
                                    .Where(type => type.IsSubclassOf(typeof(BaseEventArgs)))
                                    .Select(x => new { type = x, method = x.GetMethod("GetLabel") })
                                    .Select(x => new { key = x.type, value = x.method != null ? x.method.Invoke(null, null) : null })
                                    .Where(x => x.value != null)
                                    .Select(x => new KeyValuePair<Type, string>(x.key, (string)x.value)).OrderBy(kv => kv.Value));
            }
        }
        /// <summary>
        /// Type de filtre :
        /// Les évènements dont le type est exactement celui de ce filtre ou dérive de ce type seront retournés.
        /// </summary>
        public Type TypeFilter
        {
            get { return _typeFilter; }
            set
            {
                _typeFilter = value;
                OnPropertyChanged("TypeFilter");
                FilteredEventsSource.View.Refresh();
            }
        }

        public UpdateObservableCollection<EvenementViewModel> Evenements { get; private set; }

        public UpdateObservableCollection<EvenementViewModel> EvenementsRecents { get; private set; }

        public CollectionViewSource FilteredEventsSource { get; private set; }

        /// <summary>
        /// Any has no case in EventsFilter, so selecting it lets events from every phase through.
        /// </summary>
        public enum Phase
        {
            [System.ComponentModel.DescriptionAttribute("Toutes les phases")]       Any,
            [System.ComponentModel.DescriptionAttribute("Avant match")]             AvantMatch,
            [System.ComponentModel.DescriptionAttribute("Mi-temps 1")]              Periode1,
            [System.ComponentModel.DescriptionAttribute("Mi-temps 2")]              Periode2,
            [System.ComponentModel.DescriptionAttribute("Prolongations")]           Prolongations,
            [System.ComponentModel.DescriptionAttribute("Après match")]             ApresMatch,
        }
        #endregion Fields

        #region Constructor
        public HistoTabViewModel(Rencontre rencontre) : base(rencontre)
        {
            // The history events are hooked before the collection is built, so the view models
            // also track entries added afterwards.
            _rencontre.Historique.EvenementAddedToHistorique += OnEvenementAdded;
            _rencontre.Historique.EvenementRemovedFromHistorique += OnEvenementRemoved;

            CreerEvenements();

            FilteredEventsSource = new CollectionViewSource();
            // The source is set before View is used, and the sort puts the highest ID first.
            FilteredEventsSource.Source = Evenements;
            FilteredEventsSource.SortDescriptions.Add(new SortDescription("ID", ListSortDirection.Descending));
            // Each item is taken as an EvenementViewModel, and the filter tests the event it
            // wraps.
            FilteredEventsSource.View.Filter = (item) => { return EventsFilter((item as EvenementViewModel).Evenement); };

            // The general tab and both team tabs receive the same Evenements instance as this
            // view.
            _generalViewModel = new GeneralHistoTabViewModel(rencontre, Evenements);

            _equipe1ViewModel = new EquipeHistoTabViewModel(rencontre.EquipeA, rencontre , Evenements);
            _equipe2ViewModel = new EquipeHistoTabViewModel(rencontre.EquipeB, rencontre , Evenements);
        }
        #endregion Constructor

        #region Methods

        private void CreerEvenements()
        {
            // Wraps every existing history event, in history order, before any of them is added to
            // the observable collection.
            List<EvenementViewModel> events = _rencontre.Historique.Evenements.Select(
                evenement => new EvenementViewModel(evenement)).ToList();

            Evenements = new UpdateObservableCollection<EvenementViewModel>();
            Evenements.CollectionChanged += OnEvenementsChanged;
            foreach (EvenementViewModel myEvent in events)
            {
                Evenements.Add(myEvent);
            }

        }
        private void OnEvenementAdded(object sender, BaseEventArgs e)
        {
            // New events are appended, and the view's ID sort decides where they appear.
            EvenementViewModel evtVM= new EvenementViewModel(e);
            Evenements.Add(evtVM);
        }
        private void OnEvenementRemoved(object sender, BaseEventArgs e)
        {
            // A removal does not locate the matching view model; instead the whole collection is
            // asked to refresh through UpdateData.
            Evenements.UpdateData();
            Console.WriteLine("UpdateData de l'historique");
        }
        public void OnEvenementsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Returns true only when the event passes every active filter, and each test returns false
        /// as soon as it fails. The type test accepts the exact type or any subclass of it.
        /// </summary>
        public bool EventsFilter(BaseEventArgs e)
        {
            // Type d'évènement
            if (_typeFilter != null)
            {
                if (e.GetType() != _typeFilter && !e.GetType().IsSubclassOf(_typeFilter))
                    return false;
            }

            // Phase
            switch (_phaseFilter)
            {
                case Phase.AvantMatch:
                    // The pre-match filter also accepts events recorded during
                    // SaisieAdministrative.
                    if (!(e.Phase == TypePhaseRencontre.AvantMatch || e.Phase == TypePhaseRencontre.SaisieAdministrative))
                        return false;
                    break;
                case Phase.Periode1:
                    // The period filters also require the Match phase, so an event with the right
                    // period but another phase is excluded.
                    if (!(e.Phase == TypePhaseRencontre.Match && e.Periode.IsPremiereMiTemps))
                        return false;
                    break;
                case Phase.Periode2:
                    if (!(e.Phase == TypePhaseRencontre.Match && e.Periode.IsDeuxiemeMiTemps))
                        return false;
                    break;
                case Phase.Prolongations:
                    if (!(e.Phase == TypePhaseRencontre.Match && e.Periode.IsProlongation))
                        return false;
                    break;
                case Phase.ApresMatch:
                    if (!(e.Phase == TypePhaseRencontre.ApresMatch))
                        return false;
                    break;
            }

            // Equipe
            if (_playerFilter is Equipe)
            {
                if (e.Equipe == null)           // évènement sans équipe : ne pas afficher
                    return false;
                // _playerFilter is typed object, so this is a reference comparison with the team
                // instance.
                if (e.Equipe != _playerFilter)  // évènement d'une autre équipe : ne pas afficher
                    return false;
            }
            // Joueur
            if (_playerFilter is Joueur)
            {
                if (e.Joueur == null)            // évènement sans joueur : ne pas afficher
                    return false;
                if (e.Joueur != _playerFilter)
                    return false;
            }

            return true;
        }
        #endregion Methods
    }

    public static class Extensions
    {
        /// <summary>
        /// Looks up the enum field named by value.ToString() and returns the text of its first
        /// DescriptionAttribute, or the name itself when there is none.
        /// </summary>
        public static string GetLabel(this Enum value)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes == null || attributes.Length == 0)
                return value.ToString();
            return attributes[0].Description;
        }
    }
}
