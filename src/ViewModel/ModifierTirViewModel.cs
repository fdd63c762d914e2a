/*
 * Backs the panel that edits a recorded shot, a TirEventArgs: the shooter, whether it scored, the
 * shot and target positions on the court, and the points. Two EquipeModifTirViewModel lists let
 * the user pick another shooter, and their shared handler makes the lists mutually exclusive and
 * recomputes the shot. Clicking the court through TirCommand moves the shot; actualiseTir then
 * re-derives the target side and, for multi-point shots, whether the spot is inside the two-point
 * area. Save writes every edited value back with ModifierEvt, hides the panel and broadcasts
 * ResetJeuTabSequence. Cancel only hides the panel.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using Basket2.Biblio;
using Basket2.Model;
using Basket2.Model.Evenements;
using Basket2.Model.Licencies;
using Basket2.Properties;

namespace Basket2.ViewModel
{
    class ModifierTirViewModel: ViewModelBase
    {
        /// <summary>
        /// Court geometry in the coordinate space of the clicks. The rectangular part of each
        /// two-point area spans y from rh to h − 27 and reaches rl from the end in x. The arc is
        /// centred at (cx, cy) with radius rayon on the left, and at (l − cx, cy) on the right.
        /// </summary>
        private const int h = 460;
        private const int l = 850;
        private const int rh = 27;
        private const int rl = 91;
        private const int cx = 47;
        private const int cy = 230;
        private const int rayon = 210;
        private const int lLancerFranc = 188;

        private MembreEquipeViewModel _membreSelected;
        private EquipeModifTirViewModel _equipeVM;
        private RelayCommand _tirCommand;
        private RelayCommand _saveCommand;
        private RelayCommand _cancelCommand;
        private Position _derTirPos, _derTirCible;
        private TypeTir _derTirType;
        /// <summary>
        /// _isModifie gates CanSave. It is raised by any change of the scoring flag, the shooter or
        /// the shot position.
        /// </summary>
        private bool _isModifie, _isReussi;
        private Joueur _joueur;
        private int _nbPoints;
        private TirEventArgs _tir;

        private EquipeModifTirViewModel _equipe1ViewModel, _equipe2ViewModel;

        private bool _modifierTirControlVisible;

        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    _saveCommand = new RelayCommand((param) =>
                    {
                        Save();
                    }, (param) =>
                    {
                        return CanSave;
                    });
                }
                return _saveCommand;
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand == null)
                {
                    _cancelCommand = new RelayCommand((param) =>
                    {
                        Cancel();
                    });
                }
                return _cancelCommand;
            }
        }

        public bool IsEnabled
        {
            // True only for one-point shots.
            get { return NbPoint == 1; }
        }

        public bool IsReussi
        {
            get { return _isReussi; }
            set
            {
                // Any change of the scoring flag counts as an edit and keeps DernierTirType in
                // step with it.
                _isModifie = true;
                _isReussi = value;
                DernierTirType = (_isReussi) ? TypeTir.Reussi : TypeTir.Manque;
                OnPropertyChanged("IsReussi");
                OnPropertyChanged("NbPts");
            }
        }
        public string Equipe
        {
            get { return _joueur.Equipe.Nom.RemoveDiacritics().ToUpper(); }
        }

        public EquipeModifTirViewModel EquipeA
        {
            get { return _equipe1ViewModel; }
        }
        public EquipeModifTirViewModel EquipeB
        {
            get { return _equipe2ViewModel; }
        }

        public Joueur Joueur
        {
            get { return _joueur; }
            set
            {
                if (_joueur != value)
                {
                    _joueur = value;
                    actualiseTir();
                    OnPropertyChanged("Joueur");
                    OnPropertyChanged("NomJoueur");
                    OnPropertyChanged("Equipe");
                    OnPropertyChanged("EquipeA");
                    OnPropertyChanged("EquipeB");
                    OnPropertyChanged("CanTir");
                    OnPropertyChanged("DernierTir");
                    OnPropertyChanged("DernierTirCible");
                }
            }
        }

        public string NomJoueur
        {
            get
            {
                // Team letter, jersey number, a comma, then NomP.
                return _joueur.Equipe.GetLettreEquipe().ToString() + _joueur.NumMaillot + ", " + _joueur.NomP;
            }
        }

        public string NbPts
        {
            get
            {
                // Example: a scored shot with NbPoint 3 reads "3 pts", and with 1 it reads "1 pt".
                // A missed shot reads "0 pt" whatever NbPoint is.
                if (!IsReussi)
                    return "0 pt";
                else
                    if (NbPoint <= 1)
                    return NbPoint + " pt";
                else
                        return NbPoint + " pts";
            }
        }

        public int NbPoint
        {
            get { return _nbPoints; }
            set
            {
                _nbPoints = value;
                OnPropertyChanged("NbPoint");
                OnPropertyChanged("NbPts");
            }
        }
        public Position DernierTir
        {
            get
            {
                // While DernierTirType is still at its default value, both positions read as (0,
                // 0).
                if (DernierTirType != default(TypeTir))
                {
                    return _derTirPos;
                }
                return new Position(0, 0);
            }
            set
            {
                _derTirPos = value;
                OnPropertyChanged("DernierTir");
            }
        }
        public Position DernierTirCible
        {
            get
            {
                if (DernierTirType != default(TypeTir))
                {
                    return _derTirCible;
                }
                return new Position(0, 0);
            }
            set
            {
                _derTirCible = value;
                OnPropertyChanged("DernierTirCible");
            }
        }
        public TypeTir DernierTirType
        {
            get { return _derTirType; }
            set
            {
                _derTirType = value;
                OnPropertyChanged("DernierTirType");
            }
        }

        public MembreEquipeViewModel MembreSelected
        {
            get { return _membreSelected; }
        }

        public ICommand TirCommand
        {
            get
            {
                if (_tirCommand == null)
                {
                    _tirCommand = new RelayCommand((param) =>
                    {
                        Tir(param);
                    }, (param) =>
                    {
                        return CanTir;
                    });
                }
                return _tirCommand;
            }
        }

        public string EventString
        {
            get
            {
                // One-line summary of the event: id, time, period, team letter and message,
                // separated by " | ".
                return _tir.IdEvt + " | " +
                                    _tir.TempsToString() + " | " +
                                    _tir.Periode + " | Equipe " +
                                    _tir.Equipe.GetLettreEquipe() + " | " +
                                    _tir.MessageEvt;
            }
        }

        public bool ModifierTirControlVisible
        {
            get
            {
                return _modifierTirControlVisible;
            }
            set
            {
                _modifierTirControlVisible = value;
                OnPropertyChanged("ModifierTirControlVisible");
            }
        }

        public bool EquipeA_SensAttaqueDroite
        {
            // Compares the recorded target x with 425, half of l. For a team A shot the result is
            // target x > 425, and for a team B shot it is target x < 425. Example: a team B shot
            // aimed at x = 47 gives true, which is read as team A attacking the right end.
            get { return (_tir.Equipe != _tir.Rencontre.EquipeA) ? _tir.PositionCible.X < 425 : _tir.PositionCible.X > 425; }
        }

        public ModifierTirViewModel(Rencontre rencontre, TirEventArgs tir)
        {
            _tir = tir;
            // Equipes

            if (rencontre.ConfigBancEquipe.ConfigParDefaut)
            {
                // With the default bench configuration the first list shows team A. Otherwise the
                // lists are swapped, so the EquipeA property can hold team B's list.
                _equipe1ViewModel = new EquipeModifTirViewModel(rencontre.EquipeA, rencontre);
                _equipe2ViewModel = new EquipeModifTirViewModel(rencontre.EquipeB, rencontre);
            }
            else
            {
                _equipe1ViewModel = new EquipeModifTirViewModel(rencontre.EquipeB, rencontre);
                _equipe2ViewModel = new EquipeModifTirViewModel(rencontre.EquipeA, rencontre);
            }
            // Both lists share one handler, which makes the selection exclusive across the two
            // teams.
            _equipe1ViewModel.MembreSelectedChanged += membreSelectedChanged;
            _equipe2ViewModel.MembreSelectedChanged += membreSelectedChanged;

            // Récupérer le dernier tir

            _derTirType = (tir.IsReussi) ? TypeTir.Reussi : TypeTir.Manque;
            IsReussi = tir.IsReussi;
            _derTirCible = new Position(tir.PositionCible.X, tir.PositionCible.Y);
            _derTirPos = new Position(tir.Position.X, tir.Position.Y);
            _joueur = tir.Joueur;
            _nbPoints = tir.NbPoint;
            // Reset last, because the IsReussi assignment above sets it to true; without this
            // reset, Save would be enabled before any edit.
            _isModifie = false;
            _modifierTirControlVisible = true;
        }


        private void membreSelectedChanged(object sender, MembreSelectedEventArgs e)
        {
            EquipeModifTirViewModel eq1 = _equipe1ViewModel, eq2 = _equipe2ViewModel;
            // The team carried by the event decides which list becomes active and which one is
            // cleared; clearing also broadcasts UnselectMembre.
            if (e.Equipe.Equals(eq1.Equipe))
            {
                _equipeVM = eq1;
                eq2.DeselectionnerMembre();
            }
            if (e.Equipe.Equals(eq2.Equipe))
            {
                _equipeVM = eq2;
                eq1.DeselectionnerMembre();
            }
            _membreSelected = e.MembreVM;
            // Assigns the field directly instead of using the Joueur setter, so the notifications
            // below are raised by hand. actualiseTir reads _joueur's team, which requires a
            // Joueur; the lists' Joueur-only filter provides one.
            _joueur = _membreSelected.Membre as Joueur;

            actualiseTir();

            OnPropertyChanged("Equipe");
            OnPropertyChanged("EquipeA");
            OnPropertyChanged("EquipeB");
            OnPropertyChanged("Joueur");
            OnPropertyChanged("MembreSelected");
            OnPropertyChanged("CanTir");
            OnPropertyChanged("DernierTir");
            OnPropertyChanged("DernierTirCible");
        }

        private void actualiseTir()
        {
            // Marks the shot as edited before recomputing, so changing the shooter or clicking the
            // court always enables Save.
            _isModifie = true;
            
            // On tient compte du point réalisé
            if (_tir.NbPoint > 1)
            {
                // Multi-point shot: start from 3 points and drop to 2 only if the shot position
                // lies in the two-point area at the attacked end. Example: at the left end, (100,
                // 230) is 53 from the arc centre (47, 230), under rayon 210, so it counts 2. From
                // (300, 230) the distance is 253 and x is beyond rl, so it stays 3.
                int nbPoint = 3;
                // The shooter attacks the right end when it is team A and
                // EquipeA_SensAttaqueDroite holds, or team B and it does not. The target is then
                // moved to x = 803, otherwise to x = 47.
                if ((_joueur.Equipe == _tir.Rencontre.EquipeA && EquipeA_SensAttaqueDroite)
                    || (_joueur.Equipe == _tir.Rencontre.EquipeB && !EquipeA_SensAttaqueDroite))
                {
                    _derTirCible.X = 803;
                    if (zone2PointDroite(_derTirPos))
                    {
                        nbPoint = 2; // -> L'arbitre aura vu un tir avec trois points alors que c'est un tir à 2 points
                    }
                }
                else
                {
                    _derTirCible.X = 47;
                    if (zone2PointGauche(_derTirPos))
                    {
                        nbPoint = 2; // -> L'arbitre aura vu un tir avec trois points alors que c'est un tir à 2 points
                    }
                }
                NbPoint = nbPoint;
            }
            else
            {
                // One-point shot: the position and target are snapped to fixed x values at the
                // attacked end, 662 and 803 on the right, 188 and 47 on the left. 662 and 803 are
                // 850 minus 188 and 47. The y values are kept.
                if ((_joueur.Equipe == _tir.Rencontre.EquipeA && EquipeA_SensAttaqueDroite)
                        || (_joueur.Equipe == _tir.Rencontre.EquipeB && !EquipeA_SensAttaqueDroite))
                {
                    _derTirPos.X = 662;
                    _derTirCible.X = 803;
                }
                else
                {
                    _derTirPos.X = 188;
                    _derTirCible.X = 47;
                }
            }
            OnPropertyChanged("DernierTirPos");
            OnPropertyChanged("DernierTirCible");
        }

        public void Tir(object param)
        {
            // Ignores anything other than a WPF Point. The click coordinates are truncated to
            // integers before the shot is recomputed.
            if (param is System.Windows.Point)
            {
                System.Windows.Point positionClick = (System.Windows.Point) param;
                DernierTir = new Position((int) positionClick.X, (int) positionClick.Y);
                actualiseTir();
            }
        }

        private bool CanTir
        {
            // Based on the recorded event's point value rather than the edited one, so only
            // multi-point shots accept court clicks.
            get { return _tir.NbPoint > 1; }
        }

        public void Save()
        {
            _tir.ModifierEvt(_joueur, _nbPoints, _isReussi, _derTirPos, _derTirCible);
            ModifierTirControlVisible = false;
            Mediator.Instance.SendMessage(Strings.ResetJeuTabSequence, null);
        }

        public void Cancel()
        {
            // Only hides the panel; the edited values stay in this view model and are not written
            // to the event.
            ModifierTirControlVisible = false;
        }



        private bool CanSave
        {
            get { return _isModifie; }
        }

        /// <summary>
        /// Inside the left two-point area when y lies strictly between rh and h − 27, and either x
        /// is strictly between 0 and rl or the point is closer than rayon to (cx, cy).
        /// </summary>
        private bool zone2PointGauche(Position pt)
        {
            int x = pt.X, y = pt.Y;
            if (y > rh && y < h - 27 && x > 0 && x < rl)
                return true;
            if (Math.Sqrt((x - cx) * (x - cx) + (y - cy) * (y - cy)) < rayon
                && y > rh && y < h - 27)
                return true;
            return false;
        }
        private bool zone2PointDroite(Position pt)
        {
            // Mirror of zone2PointGauche: the strip is x between l − rl = 759 and l, and the arc
            // centre is (l − cx, cy) = (803, 230).
            int x = pt.X, y = pt.Y;
            if (y > rh && y < h - 27 && x > 759 && x < l)
                return true;
            if (Math.Sqrt((x - (l - cx)) * (x - (l - cx)) + (y - cy) * (y - cy)) < rayon
                && y > rh && y < h - 27) return true;
            return false;
        }
    }
}
