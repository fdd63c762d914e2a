namespace Basket2.Import.Model {
    using System.Xml.Serialization;
    using System.Collections.Generic;
    using System;
    using Basket2.Model.Evenements;
    using System.Linq;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class dataFDMEquipe {
        
        private string idField;
        
        private uint handicapField;
        
        private string nomField;
        
        private Couleur couleurField;
        
        private uint scoreField;
        
        private dataFDMEquipeJoueur[] joueursField;
        
        private dataFDMEntraineur entraineurField;

        private dataFDMEntraineur entraineurAdjointField;

        private dataFDMSignature signatureEntreeEnJeuField;
        
        private dataFDMEquipeTempsMort[] tempsMortsField;
        
        private dataFDMEquipeFaute[] fautesEquipeField;
        
        private dataFDMEquipePoints[] pointsField;
        
        private dataFDMEquipeStatistiques statistiquesField;

        //----------------------------
        //
        //    Methodes
        //
        //----------------------------

        internal static dataFDMEquipe create(Basket2.Model.Equipe e, Basket2.Model.Statistiques.StatsDonneesRatiosEquipe stats, dataFDMGenerationContext c, TimeSpan tempsJeuTotal) {
            
            dataFDMEquipe result = new dataFDMEquipe();
            result.couleur = dataFDM.getColor(e.CouleurMaillot);
            result.nom = e.Nom;
            result.handicap = (uint)e.Handicap;
            result.id = e.NumInformatique;

            result.signatureEntreeEnJeu = dataFDMSignature.create(e.signatureEntreesEnJeu);

            result.points = e.Rencontre.Historique.Evenements.OfType<TirEventArgs>().Where<TirEventArgs>(t => t.Etat != TypeEtatEvt.Annule && t.Equipe == e && t.IsReussi).Select<TirEventArgs, dataFDMEquipePoints>(t => new dataFDMEquipePoints() {
                    maillot = (uint)t.Joueur.NumMaillot,
                    nb = (uint)t.NbPoint,
                    periode = (uint)t.Periode.getRawNumero(t.Phase),
                    posX = t.Position.X,
                    posY = t.Position.Y,
                    sensAttaque = e.SensAttaqueDroite(t.Periode) ? sensAttaque.Droit : sensAttaque.Gauche,
                    temps = System.Xml.XmlConvert.ToString(t.TpsJeu),
                    idJoueur = c.getIdOfJoueur(t.Joueur)
                }).ToArray<dataFDMEquipePoints>();

            result.statistiques = new dataFDMEquipeStatistiques() {
                    banc = dataFDMStatistiques.create(e.Stats.TotalBanc),
                    cinqDepart = dataFDMStatistiques.create(e.Stats.TotalCinqMajeur),
                    premiereMT = dataFDMStatistiques.create(e.Stats.TotalPremiereMiTemps),
                    prolongations = dataFDMStatistiques.create(e.Stats.TotalProlongation),
                    secondeMT = dataFDMStatistiques.create(e.Stats.TotalDeuxiemeMiTemps),
                    total = dataFDMStatistiques.create(e.Stats.TotalEquipe),
                    avantageMaximum = (uint)stats.AvantageMax,
                    avantageMaximumTemps = System.Xml.XmlConvert.ToString(stats.AvantageMaxTpsMinute),
                    dureeAvantage = System.Xml.XmlConvert.ToString(stats.DureeLeadership),
                    pointsBanc = (uint)stats.PtsBanc,
                    serieMaximum = (uint)stats.SerieMax,
                    egalites = (uint)stats.NbEgalite
                };

            result.statistiques.total.tempsDeJeu = System.Xml.XmlConvert.ToString(e.Stats.getTotalTime(tempsJeuTotal));

            //Si le score n'a pas été modifié (d'où le forfait ou l'exclusion) alors on recalcule le score à partir des points et du handicap
            if (e.Rencontre.hasPerte) {
                result.score = (uint)e.Stats.Score;
            } else {
                result.score = (uint)(result.points.Sum<dataFDMEquipePoints>(points => points.nb) + e.Handicap);
            }

            result.joueurs = new dataFDMEquipeJoueur[e.Joueurs.Count];
            int counter = 0;
            foreach (Basket2.Model.Licencies.Joueur j in e.Joueurs) {
                result.joueurs[counter++] = dataFDMEquipeJoueur.create(j, c, tempsJeuTotal);
            }

            if (e.Entraineurs.Exists(ent => ent.Fonction == Basket2.Model.Licencies.TypeFonctionEntraineur.EntraineurPrincipal)) {
                Basket2.Model.Licencies.Entraineur ent = e.Entraineurs.First<Basket2.Model.Licencies.Entraineur>(en => en.Fonction == Basket2.Model.Licencies.TypeFonctionEntraineur.EntraineurPrincipal);
                result.entraineur = new dataFDMEntraineur() {
                        licence = ent.NumLicence,
                        licenceNonPresentee = ent.LicenceNonPresentee,
                        nom = ent.Nom,
                        prenom = ent.Prenom,
                        fautes = ent.FautesEntraineur.Select<FauteEntraineurEventArgs, dataFDMFaute>(f => dataFDMFaute.create(f, c)).ToArray<dataFDMFaute>(),
                        typeLicence = ent.TypeLicence,
                        numNational = ent.NumNational,
                        isAjoutPendantMatch = ent.IsAjoutPendantMatch,
                        expulsion = expulsion.create(ent.expulsion),
                        aussiJoueur = ent.LinkedPlayer != null
                    };
            }

            if (e.Entraineurs.Exists(ent => ent.Fonction == Basket2.Model.Licencies.TypeFonctionEntraineur.EntraineurAdjoint || ent.Fonction == Basket2.Model.Licencies.TypeFonctionEntraineur.EntraineurJoueur)) {
                Basket2.Model.Licencies.Entraineur ent = e.Entraineurs.First<Basket2.Model.Licencies.Entraineur>(en => en.Fonction == Basket2.Model.Licencies.TypeFonctionEntraineur.EntraineurAdjoint || en.Fonction == Basket2.Model.Licencies.TypeFonctionEntraineur.EntraineurJoueur);
                result.entraineurAdjoint = new dataFDMEntraineur() {
                    licence = ent.NumLicence,
                    licenceNonPresentee = ent.LicenceNonPresentee,
                    nom = ent.Nom,
                    prenom = ent.Prenom,
                    fautes = ent.FautesEntraineur.Select<FauteEntraineurEventArgs, dataFDMFaute>(f => dataFDMFaute.create(f, c)).ToArray<dataFDMFaute>(),
                    typeLicence = ent.TypeLicence,
                    isAjoutPendantMatch = ent.IsAjoutPendantMatch,
                    expulsion = expulsion.create(ent.expulsion)
                };
            }

            result.tempsMorts = e.Stats.TpsMort.Select<TempsMortEventArgs, dataFDMEquipeTempsMort>(tm => new dataFDMEquipeTempsMort() {
                    minute = (uint)tm.MinuteQT,
                    periode = (uint)tm.Periode.getRawNumero(tm.Phase),
                    count = (uint)tm.Count
                }).ToArray<dataFDMEquipeTempsMort>();

            result.fautesEquipe = e.Rencontre.Historique.Evenements.OfType<FauteEventArgs>().Where<FauteEventArgs>(f => f.Etat != TypeEtatEvt.Annule &&
                    f.Equipe == e &&
                    (
                        ((f is FauteEntraineurEventArgs) && (f as FauteEntraineurEventArgs).EstFauteEquipe()) ||
                        ((f is FauteEquipeEventArgs) && (f as FauteEquipeEventArgs).EstFauteEquipe()) ||
                        ((f is FauteJoueurEventArgs) && (f as FauteJoueurEventArgs).EstFauteEquipe())
                    )
                ).Select<FauteEventArgs, dataFDMEquipeFaute>(f => new dataFDMEquipeFaute() {
                    id = c.getIdOfFaute(f),
                    periode = (uint)f.Periode.getRawNumero(f.Phase)
                }).ToArray<dataFDMEquipeFaute>();

            return result;
        }

        [XmlIgnore]
        public List<dataFDMEquipeJoueur> joueursSorted {
            get {
                if (!_init) {
                    initFields();
                }
                return _joueursSorted;
            }
        }

        /* Tablir pour chaque periode de la rencontre, les points réalisé pour chaque points d'avance*/
        [XmlIgnore]
        public List<dataFDMEquipePoints> matrixPoints {
            get {
                if (!_init) {
                    initFields();
                }
                return _matrixPoints;
            }
        }
        /* Tablir le nombre de points pour chaque période de la rencontre*/
        [XmlIgnore]
        public List<int> pointsParPeriode {
            get {
                if (!_init) {
                    initFields();
                }
                return _pointsParPeriode;
            }
        }


        [XmlIgnore]
        private System.Collections.Generic.List<dataFDMEquipeJoueur> _joueursSorted;

        [XmlIgnore]
        private System.Collections.Generic.List<dataFDMEquipePoints> _matrixPoints;

        [XmlIgnore]
        private System.Collections.Generic.List<int> _pointsParPeriode;

        [XmlIgnore]
        private bool _init;
                
        private void initFields() {
            _joueursSorted = this.joueurs.ToList<dataFDMEquipeJoueur>();
            _joueursSorted.Sort(delegate(dataFDMEquipeJoueur j1, dataFDMEquipeJoueur j2) {
                    return (int)(j1.numero - j2.numero);
                });

            _matrixPoints = new System.Collections.Generic.List<dataFDMEquipePoints>();
            _pointsParPeriode = new List<int>();
            /* La matrice commence à handicap + 1 si handicap > 0*/
            int startIndex = (int)this.handicap;
            
            _pointsParPeriode.Add(0); /* Pas de marqueur franchement par période*/
            _pointsParPeriode.Add((int)this.handicap); /* Points en avance*/

            if (this.handicap > 0) {
                /* On complete par du vide*/
                while (_matrixPoints.Count < startIndex - 1) {
                    _matrixPoints.Add(null);
                }

                _matrixPoints.Add(new dataFDMEquipePoints() {
                    maillot = 0, /*Pas de joueur sur l'avance*/
                    nb = this.handicap,
                    periode = 0,
                    periodeSuivante = 0
                });
            }


            foreach (dataFDMEquipePoints p in this.points) {

                // Compléter à 0 les périodes entre les points pour éviter les bug plus tard ...
                while (_pointsParPeriode.Count <= p.periode) {
                    _pointsParPeriode.Add(0);
                }

                if (startIndex > 0) {
                    _matrixPoints[startIndex - 1].periodeSuivante = (int)p.periode;
                }

                startIndex += (int)p.nb;

                // Compléter entre le dernier point et le prochain plus haut pour éviter d'avoir des points qui traine sur une période
                while (_matrixPoints.Count < startIndex - 1) {
                    _matrixPoints.Add(null);
                }

                _matrixPoints.Add(new dataFDMEquipePoints() { maillot = p.maillot, nb = p.nb, periode = p.periode, periodeSuivante = 0 });
                _pointsParPeriode[(int)p.periode] = _pointsParPeriode[(int)p.periode] + (int)p.nb;
            }

            if (_pointsParPeriode.Count == 0) {
                _pointsParPeriode.Add(0); /* Pas de marqueur franchement par période*/
            }
            _init = true;
        }

        public dataFDMFaute[][] fauteMatrix(int size) {
            dataFDMFaute[][] fautes = new dataFDMFaute[17][];
            // Récupération des fautes joueurs
            expulsion[] expulsions = new expulsion[17];
            int i = 0;

            for (; i < joueursSorted.Count(); i++) {
                fautes[i] = joueursSorted[i].fautes;
                expulsions[i] = joueursSorted[i].expulsion;
            }

            // Compléter à vide 
            for (; i < 13; i++) {
                fautes[i] = new dataFDMFaute[0];
            }

            dataFDMFaute[] fautesAsstCoach = new dataFDMFaute[2];


            //Capitaine 14 recoit les fautes de l'assistant coach capitaine (si il y en a un)
            fautes[13] = fautes[size - 1];
            expulsions[13] = expulsions[size - 1]; /* Assistant Coach capitaine */

            //EC+AC
            fautes[14] = entraineur != null ? fautesAsstCoach.Concat<dataFDMFaute>(entraineur.fautes).ToArray<dataFDMFaute>() : new dataFDMFaute[0];

            expulsions[14] = entraineur != null ? entraineur.expulsion : null; /* Entraineur */

            //EA+AC
            fautes[15] = entraineurAdjoint != null ? fautesAsstCoach.Concat<dataFDMFaute>(entraineurAdjoint.fautes).ToArray<dataFDMFaute>() : new dataFDMFaute[0];
            expulsions[15] = entraineurAdjoint != null ? entraineurAdjoint.expulsion : null; /* Entraineur adjoint */

            //Equipe
            fautes[16] = new dataFDMFaute[0];

            //Complétion la ligne capitaine
            fautes[size] = fautes[14];
            expulsions[size] = expulsions[size]; /* Assitant Coach capitaine */

            for (i = 0; i < 17; i++) {
                fautes[i] = completerLigneFaute(fautes[i], expulsions[i]);
            }
            return fautes;
        }

        /**
         * Ajoute un GD ou R dans les cases des fautes si il y en a un
         */
        public static dataFDMFaute[] completerLigneFaute(dataFDMFaute[] orig, expulsion sortie) {
            bool addGD = false, addR = false;
            uint sortiePeriode = 0;
            typeFaute sortieType = typeFaute.D;
            if (orig.FirstOrDefault<dataFDMFaute>(f => f != null && f.type == typeFaute.F) != null) {
                // Dernier R
                dataFDMFaute f = orig.LastOrDefault<dataFDMFaute>(x => x != null && x.type == typeFaute.F);
                addGD = false;
                addR = true;
                sortiePeriode = f.periode;
                sortieType = typeFaute.F;
            } else if (sortie != null && sortie.showGD) {
                addGD = true;
                addR = false;
                sortiePeriode = sortie.periode;
                sortieType = typeFaute.GD;
            } else {
                return orig;
            }

            dataFDMFaute sortieFaute = new dataFDMFaute();
            sortieFaute.reparation = reparation.R;
            sortieFaute.type = sortieType;
            sortieFaute.periode = sortiePeriode;

            dataFDMFaute[] result;
            if (addGD && addR) {
                result = new dataFDMFaute[orig.Length >= 5 ? orig.Length + 1 : Math.Max(5, orig.Length)];
            } else {
                if (addGD && !addR) {
                    result = new dataFDMFaute[orig.Length + 1];
                } else {
                    if (!addGD && addR) {
                        result = new dataFDMFaute[Math.Max(5, orig.Length)];
                    } else {
                        result = new dataFDMFaute[Math.Min(5, orig.Length + 1)];
                    }
                }
            }
            Array.Copy(orig, result, Math.Min(orig.Length, result.Length));
            for (int i = orig.Length; i < result.Length; i++) {
                result[i] = sortieFaute;
            }

            return result;
        }

        public string id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        public uint handicap {
            get {
                return this.handicapField;
            }
            set {
                this.handicapField = value;
            }
        }
        
        public string nom {
            get {
                return this.nomField;
            }
            set {
                this.nomField = value;
            }
        }
        
        public Couleur couleur {
            get {
                return this.couleurField;
            }
            set {
                this.couleurField = value;
            }
        }
        
        public uint score {
            get {
                return this.scoreField;
            }
            set {
                this.scoreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("joueur", IsNullable=false)]
        public dataFDMEquipeJoueur[] joueurs {
            get {
                return this.joueursField;
            }
            set {
                this.joueursField = value;
            }
        }
        
        public dataFDMEntraineur entraineur {
            get {
                return this.entraineurField;
            }
            set {
                this.entraineurField = value;
            }
        }

        public dataFDMEntraineur entraineurAdjoint {
            get {
                return this.entraineurAdjointField;
            }
            set {
                this.entraineurAdjointField = value;
            }
        }

        public dataFDMSignature signatureEntreeEnJeu {
            get {
                return this.signatureEntreeEnJeuField;
            }
            set {
                this.signatureEntreeEnJeuField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("tempsMort", IsNullable=false)]
        public dataFDMEquipeTempsMort[] tempsMorts {
            get {
                return this.tempsMortsField;
            }
            set {
                this.tempsMortsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("faute", IsNullable=false)]
        public dataFDMEquipeFaute[] fautesEquipe {
            get {
                return this.fautesEquipeField;
            }
            set {
                this.fautesEquipeField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("points", IsNullable=false)]
        public dataFDMEquipePoints[] points {
            get {
                return this.pointsField;
            }
            set {
                this.pointsField = value;
            }
        }

        public dataFDMEquipeStatistiques statistiques {
            get {
                return this.statistiquesField;
            }
            set {
                this.statistiquesField = value;
            }
        }
    }
}
