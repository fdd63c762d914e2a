/*
 * Two-step picker for a member of either team in a match. Choosing a side rebuilds a
 * ChoixPersonneViewModel over that team's players, its coaches and one extra Autre entry. That
 * inner view model reports the picked person through a callback that stores it in _membreSelected.
 * Validating asks the inner list to validate, hands _membreSelected to the caller's callback, then
 * broadcasts ChoixJoueurCancel through the Mediator. Until a side is chosen, EquipeList is null
 * and the validate command stays disabled.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Properties;

namespace Basket2.ViewModel
{
    class ChoixMembreEquipeViewModel : ViewModelBase
    {
        private string _instruction;
        /// <summary>
        /// The caller's callback; it receives _membreSelected on validation, which is null if no
        /// person has been reported.
        /// </summary>
        private Action<MembreEquipe> _choix;
        protected Rencontre _rencontre;

        private RelayCommand _validerCommand;
        private RelayCommand _annulerCommand;
        private EquipeAB _equipe;
        private ChoixPersonneViewModel _equipeList;
        /// <summary>
        /// Written only by the inner list's callback, or cleared when the chosen side matches
        /// neither team.
        /// </summary>
        private MembreEquipe _membreSelected;

        public ChoixMembreEquipeViewModel(Rencontre rencontre, string message, Action<MembreEquipe> choix)
        {
            _rencontre = rencontre;
            _choix = choix;
            _instruction = message;
        }

        public string Instruction
        {
            get { return _instruction;}
        }

        public string EquipeANom
        {
            get { return _rencontre.EquipeA._nom; }
        }

        public string EquipeBNom
        {
            get { return _rencontre.EquipeB._nom; }
        }

        public EquipeAB Equipe
        {
            get { return _equipe; }
            set
            {
                // Choosing the same side again returns early, so the list is not rebuilt and the
                // current pick survives.
                if (value == _equipe)
                    return;
                _equipe = value;
                switchEquipe(_equipe);
                OnPropertyChanged("Equipe");
            }
        }

        public ChoixPersonneViewModel EquipeList
        {
            get { return _equipeList; }
            set
            {
                if (value == _equipeList)
                    return;
                _equipeList = value;
                OnPropertyChanged("EquipeList");
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                if (_annulerCommand == null)
                {
                    _annulerCommand = new RelayCommand((param) =>
                    {
                        Cancel();
                    });
                }
                return _annulerCommand;
            }
        }

        public ICommand ValiderCommand
        {
            get
            {
                if (_validerCommand == null)
                {
                    _validerCommand = new RelayCommand((param) =>
                    {
                        Valider();
                    }, (param) =>
                    {
                        return CanValider;
                    });
                }
                return _validerCommand;
            }
        }

        public void Valider()
        {
            // The inner list validates first, which is where its callback can update
            // _membreSelected before it is passed on.
            EquipeList.Valider();
            Equipe eq;
            if (_equipe == EquipeAB.EquipeA)
                eq = _rencontre.EquipeA;
            else if (_equipe == EquipeAB.EquipeB)
                eq = _rencontre.EquipeB;
            _choix.Invoke(_membreSelected);
            Mediator.Instance.SendMessage(Strings.ChoixJoueurCancel, null);
        }

        public void Cancel()
        {

        }

        private void switchEquipe(EquipeAB eq)
        {
            // Reads the _equipe field rather than the eq parameter; the Equipe setter assigns the
            // field before calling, so both agree. Candidates are added in a fixed order: all
            // players, then all coaches, then a new Autre instance that is also given to
            // ChoixPersonneViewModel as a separate argument.
            List<MembreEquipe> liste = new List<MembreEquipe>();
            Equipe equipe = null;
            if (_equipe == EquipeAB.EquipeA) equipe = _rencontre.EquipeA;
            else if(_equipe == EquipeAB.EquipeB) equipe = _rencontre.EquipeB;
            if (equipe != null)
            {
                foreach (Joueur j in equipe.Joueurs)
                {
                    liste.Add(j);
                }
                foreach (Entraineur e in equipe.Entraineurs)
                {
                    liste.Add(e);
                }
                Autre autre = new Autre();
                liste.Add(autre);
                EquipeList = new ChoixPersonneViewModel(_rencontre, liste, "",
                    (MembreEquipe m) => { _membreSelected = m; },
                    true, autre);
            }
            else
            {
                // Neither side matched, so the stored selection is cleared.
                _membreSelected = null;
            }
        }
      
        protected bool CanValider
        {
            // False while no side has been chosen; otherwise defers to the inner list's own rule.
            get { return EquipeList!=null && EquipeList.CanValider; }
        }

        protected bool CanAnnuler
        {
            get { return true; }
        }
    }
}
