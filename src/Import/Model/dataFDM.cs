using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Xml.Schema;
using Basket2.Model;
using Basket2.Model.Licencies;
using Basket2.Model.Evenements;
using Basket2.Model.Statistiques;


namespace Basket2.Import.Model {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class dataFDM {
        [XmlIgnore]
        internal dataFDMGenerationContext context { get; private set; }

        [XmlIgnore]
        private Dictionary<uint,dataFDMEquipeJoueur> _joueursById = null;

        [XmlIgnore]
        private Dictionary<uint, dataFDMFauteInformations> _fautesById = null;

        private dataFDMRencontre rencontreField;

        private dataFDMEquipe[] equipesField;

        private dataFDMOfficiels officielsField;

        private dataFDMIncident[] incidentsField;

        private dataFDMReserve[] reservesField;

        private dataFDMFautes fautesField;

        private dataFDMReclamation[] reclamationsField;

        private dataFDMRemarque[] remarquesField;

        private dataFDMHistorique historiqueField;

        [XmlIgnore]
        internal Dictionary<uint, dataFDMEquipeJoueur> joueursById {
            get {
                if (_joueursById == null) {
                    _joueursById = new Dictionary<uint, dataFDMEquipeJoueur>();

                    foreach (dataFDMEquipe equipe in this.equipes) {
                        foreach (dataFDMEquipeJoueur j in equipe.joueurs) {
                            this._joueursById[j.id] = j;
                        }
                    }
                }

                return _joueursById;
            }
        }

        internal class dataFDMFauteInformations {
            public dataFDMFaute faute;
            public dataFDMEntraineur entraineur;
            public dataFDMEquipeJoueur joueur;
            public string equipe;
        }

        [XmlIgnore]
        internal Dictionary<uint, dataFDMFauteInformations> fautesById {
            get {
                if (_fautesById == null) {
                    _fautesById = new Dictionary<uint, dataFDMFauteInformations>();

                    dataFDMEquipe equipeA = this.equipes[0];
                    foreach (dataFDMEquipeJoueur j in equipeA.joueurs) {
                        foreach (dataFDMFaute f in j.fautes) {
                            _fautesById.Add(f.id, new dataFDMFauteInformations() {
                                joueur = j,
                                faute = f,
                                equipe = "A",
                                entraineur = null
                            });
                        }
                    }

                    if (equipeA.entraineur != null) {
                        foreach (dataFDMFaute f in equipeA.entraineur.fautes) {
                            _fautesById.Add(f.id, new dataFDMFauteInformations() {
                                joueur = null,
                                faute = f,
                                equipe = "A",
                                entraineur = equipeA.entraineur
                            });
                        }
                    }
                    if (equipeA.entraineurAdjoint != null) {
                        foreach (dataFDMFaute f in equipeA.entraineurAdjoint.fautes) {
                            _fautesById.Add(f.id, new dataFDMFauteInformations() {
                                joueur = null,
                                faute = f,
                                equipe = "A",
                                entraineur = equipeA.entraineurAdjoint
                            });
                        }
                    }

                    dataFDMEquipe equipeB = this.equipes[1];
                    foreach (dataFDMEquipeJoueur j in equipeB.joueurs) {
                        foreach (dataFDMFaute f in j.fautes) {
                            _fautesById.Add(f.id, new dataFDMFauteInformations() {
                                joueur = j,
                                faute = f,
                                equipe = "B",
                                entraineur = null
                            });
                        }
                    }

                    if (equipeB.entraineur != null) {
                        foreach (dataFDMFaute f in equipeB.entraineur.fautes) {
                            _fautesById.Add(f.id, new dataFDMFauteInformations() {
                                joueur = null,
                                faute = f,
                                equipe = "B",
                                entraineur = equipeB.entraineur
                            });
                        }
                    }
                    if (equipeB.entraineurAdjoint != null) {
                        foreach (dataFDMFaute f in equipeB.entraineurAdjoint.fautes) {
                            _fautesById.Add(f.id, new dataFDMFauteInformations() {
                                joueur = null,
                                faute = f,
                                equipe = "B",
                                entraineur = equipeB.entraineurAdjoint
                            });
                        }
                    }

                }

                return _fautesById;
            }
        }

        public dataFDMRencontre rencontre {
            get {
                return this.rencontreField;
            }
            set {
                this.rencontreField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("equipe", IsNullable = false)]
        public dataFDMEquipe[] equipes {
            get {
                return this.equipesField;
            }
            set {
                this.equipesField = value;
            }
        }

        public dataFDMOfficiels officiels {
            get {
                return this.officielsField;
            }
            set {
                this.officielsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("incident", IsNullable = false)]
        public dataFDMIncident[] incidents {
            get {
                return this.incidentsField;
            }
            set {
                this.incidentsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("reserve", IsNullable = false)]
        public dataFDMReserve[] reserves {
            get {
                return this.reservesField;
            }
            set {
                this.reservesField = value;
            }
        }

        public dataFDMFautes fautes {
            get {
                return this.fautesField;
            }
            set {
                this.fautesField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("reclamation", IsNullable = false)]
        public dataFDMReclamation[] reclamations {
            get {
                return this.reclamationsField;
            }
            set {
                this.reclamationsField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("remarque", IsNullable = false)]
        public dataFDMRemarque[] remarques {
            get {
                return this.remarquesField;
            }
            set {
                this.remarquesField = value;
            }
        }

        public dataFDMHistorique historique {
            get {
                return this.historiqueField;
            }
            set {
                this.historiqueField = value;
            }
        }


        internal static dataFDM createFromRencontre(Rencontre r) {
            dataFDM res = new dataFDM();
            dataFDMGenerationContext c = new dataFDMGenerationContext();

            TimeSpan tempsJeuPerioRencontre = r.TempsJeuCumule;

            StatsDonneesRatiosEquipe dataA = new StatsDonneesRatiosEquipe(r.EquipeA, r.EquipeB);
            StatsDonneesRatiosEquipe dataB = new StatsDonneesRatiosEquipe(r.EquipeB, r.EquipeA);

            res.rencontre = dataFDMRencontre.create(r, c, tempsJeuPerioRencontre);
            res.equipes = new dataFDMEquipe[] {
                dataFDMEquipe.create(r.EquipeA, dataA, c, tempsJeuPerioRencontre),
                dataFDMEquipe.create(r.EquipeB, dataB, c, tempsJeuPerioRencontre),
            };
            
            res.officiels = new dataFDMOfficiels();

            foreach (var kv in r.Encadrants) {
                addEncadrant(kv, res);
            }

            res.incidents = r.Historique.Evenements
                .FindAll((e) => e.Etat != TypeEtatEvt.Annule && e is IncidentEventArgs)
                .Select((e) => new dataFDMIncident {
                    motif = ((IncidentEventArgs)e).Motif,
                    moment = (moment)(
                        ((IncidentEventArgs)e).Phase == TypePhaseRencontre.AvantMatch ?
                            0 :
                            (((IncidentEventArgs)e).Phase == TypePhaseRencontre.Match ? 1 : 2)
                        ),
                    signatures = new dataFDMIncidentSignatures {
                        arbitre = dataFDMSignature.create(((IncidentEventArgs)e).SignArb1),
                        aideArbitre1 = dataFDMSignature.create(((IncidentEventArgs)e).SignArb2),
                        aideArbitre2 = dataFDMSignature.create(((IncidentEventArgs)e).SignArb3),
                        capA = dataFDMSignature.create(((IncidentEventArgs)e).SignCapA),
                        capB = dataFDMSignature.create(((IncidentEventArgs)e).SignCapB)
                    },
                })
                .ToArray();

            res.reserves = r.Historique.Evenements
                .FindAll((e) => e.Etat != TypeEtatEvt.Annule && e is ReserveEventArgs)
                .Select((e) => new dataFDMReserve {
                    motif = ((ReserveEventArgs)e).Motif,
                    signatures = new dataFDMReserveSignatures {
                        arbitre = dataFDMSignature.create(((ReserveEventArgs)e).SignArb1),
                        aideArbitre1 = dataFDMSignature.create(((ReserveEventArgs)e).SignArb2),
                        aideArbitre2 = dataFDMSignature.create(((ReserveEventArgs)e).SignArb3),
                        capA = dataFDMSignature.create(((ReserveEventArgs)e).SignCapA),
                        capB = dataFDMSignature.create(((ReserveEventArgs)e).SignCapB)
                    },
                })
                .ToArray();

            res.fautes = new dataFDMFautes();
            res.fautes.faute = r.Historique.Evenements
                .FindAll((e) => e.Etat != TypeEtatEvt.Annule &&
                    (((e is FauteEntraineurEventArgs) && ((FauteEntraineurEventArgs)e).BesoinSignature()) ||
                     ((e is FauteJoueurEventArgs) && ((FauteJoueurEventArgs)e).BesoinSignature())
                ))
                .Select((f) => {
                    return new dataFDMFautesFaute() {
                        id = c.getIdOfFaute((FauteEventArgs)f)
                    };
                })
                .ToArray();
            res.fautes.signatures = new dataFDMFautesSignatures {
                arbitre= dataFDMSignature.create(r.SignaturesFautes.SignArb1),
                aideArbitre1 = dataFDMSignature.create(r.SignaturesFautes.SignArb2),
                aideArbitre2= dataFDMSignature.create(r.SignaturesFautes.SignArb3),
                capA =dataFDMSignature.create(r.SignaturesFautes.SignCapA),
                capB = dataFDMSignature.create(r.SignaturesFautes.SignCapB)
            };



            res.reclamations = 
                     r.Historique.Evenements
                     .OfType<ReclamationEventArgs>()
                     .Where((e) => e.Etat != TypeEtatEvt.Annule && (e.ConfirmationReclamation == null || e.ConfirmationReclamation.IsConfirme))
                    .Select((reclam)=>new dataFDMReclamation{
                       banque = reclam.NomBanque,
                       deposant = Deposant.create(reclam),
                       montant = reclam.Somme,
                       motif = reclam.Motif, 
                       message = (reclam.ConfirmationReclamation == null ?reclam.MessageEvt : null), 
                       moment = getMoment(reclam.MomentRecla), 
                       numeroCheque = reclam.NumCheque,
                       signatures = new dataFDMReclamationSignatures{
                            arbitre = dataFDMSignature.create(reclam.SignArb1),
                            aideArbitre1 = dataFDMSignature.create(reclam.SignArb2),
                            aideArbitre2 = dataFDMSignature.create(reclam.SignArb3),
                            capA  = dataFDMSignature.create(reclam.SignCapA),
                            capB = dataFDMSignature.create(reclam.SignCapB)
                       }
                    })
                    .ToArray();


            if (res.officiels.arbitre != null) res.officiels.arbitre.signatureFinMatch = dataFDMSignature.create(r.SignArb1);
            if (res.officiels.aideArbitre1 != null) res.officiels.aideArbitre1.signatureFinMatch = dataFDMSignature.create(r.SignArb2);
            if (res.officiels.aideArbitre2 != null) res.officiels.aideArbitre2.signatureFinMatch = dataFDMSignature.create(r.SignArb3);
            if (res.officiels.aideMarqueur != null) res.officiels.aideMarqueur.signatureFinMatch = dataFDMSignature.create(r.SignAideMarqueur);
            if (res.officiels.chronometreur != null) res.officiels.chronometreur.signatureFinMatch = dataFDMSignature.create(r.SignChrono);
            if (res.officiels.delegueFederal != null) res.officiels.delegueFederal.signatureFinMatch = dataFDMSignature.create(r.SignCommissaire);
            if (res.officiels.marqueur != null) res.officiels.marqueur.signatureFinMatch = dataFDMSignature.create(r.SignMarq);
            if (res.officiels.operateur24s != null) res.officiels.operateur24s.signatureFinMatch = dataFDMSignature.create(r.SignOp24s);
            if (res.officiels.commissaire != null) res.officiels.commissaire.signatureFinMatch = dataFDMSignature.create(r.SignCommissaire);

            res.historique = new dataFDMHistorique();
            var  el = new List<KeyValuePair<ItemsChoiceType, baseEvent>>();
            foreach (BaseEventArgs e in r.Historique.Evenements) {
                el.Add(e.export(c));
            }
            res.historique.Items = el.Select((e)=> e.Value).ToArray();
            res.historique.ItemsElementName = el.Select((e)=> e.Key).ToArray();

            res.remarques = r.Historique.Evenements
                .OfType<AnomalieEventArgs>()
                .Select((e) => new dataFDMRemarque() {
                    equipeSpecified = e.Equipe != null,
                    equipe = (e.Equipe == r.EquipeA ? EquipeAB.A : EquipeAB.B),
                    motif = e.Motif
                })
                .ToArray();


            res.context = c;

            return res;
        }

        private static void addEncadrant(EncadrantRencontre e, dataFDM data){
            dataFDMOfficiel o = new dataFDMOfficiel();
            o.adresse = e.Adresse;
            o.grpSportif = e.GroupeAppartenance;
            o.licence = e.NumLicence;
            o.licenceNonPresentee = e.LicenceNonPresentee;
            o.nom = e.Nom;
            o.prenom  = e.Prenom;
            o.numNational = e.NumNational;

            switch(e.Fonction){
                case TypeFonctionEncadrant.Arbitre:
                    data.officiels.arbitre = o;
                    break;
                case TypeFonctionEncadrant.AideArbitre1:
                    data.officiels.aideArbitre1 = o;
                    break;
                case TypeFonctionEncadrant.AideArbitre2:
                    data.officiels.aideArbitre2 = o;
                    break;
                case TypeFonctionEncadrant.AideMarqueur:
                    data.officiels.aideMarqueur = o;
                    break;
                case TypeFonctionEncadrant.Chronometreur:
                    data.officiels.chronometreur= o;
                    break;
                case TypeFonctionEncadrant.DelegueFederal:
                    data.officiels.delegueFederal = o;
                    break;
                case TypeFonctionEncadrant.Marqueur:
                    data.officiels.marqueur = o;
                    break;
                case TypeFonctionEncadrant.Medecin:
                    data.officiels.medecin = o;
                    break;
                case TypeFonctionEncadrant.Operateur24s:
                    data.officiels.operateur24s = o;
                    break;
                case TypeFonctionEncadrant.Responsable:
                    data.officiels.responsable = o;
                    break;
                case TypeFonctionEncadrant.Commissaire:
                    data.officiels.commissaire = o;
                    break;
            }
        }

        public void save(string path) {
            using (Stream stream = File.Create(path)) {
                save(stream);
            }
        }

        public void save(Stream stream) {
            ValidationErrorReceiver errorReceiver = new ValidationErrorReceiver();
            ImportFile.getXmlSettings().ValidationEventHandler += new ValidationEventHandler(errorReceiver.validationEventHandler);

            XmlSerializer serializer = new XmlSerializer(typeof(dataFDM));
            serializer.Serialize(stream, this);
        }

        #region Methodes utilitaires

        public static Couleur getColor(Basket2.Model.Couleur c) {
            switch (c) {
                case Basket2.Model.Couleur.Blanc: return Couleur.Blanc;
                case Basket2.Model.Couleur.Bleu: return Couleur.Bleu;
                case Basket2.Model.Couleur.Gris: return Couleur.Gris;
                case Basket2.Model.Couleur.Jaune: return Couleur.Jaune;
                case Basket2.Model.Couleur.Marron: return Couleur.Marron;
                case Basket2.Model.Couleur.Noir: return Couleur.Noir;
                case Basket2.Model.Couleur.Orange: return Couleur.Orange;
                case Basket2.Model.Couleur.Rose: return Couleur.Rose;
                case Basket2.Model.Couleur.Rouge: return Couleur.Rouge;
                case Basket2.Model.Couleur.Turquoise: return Couleur.Turquoise;
                case Basket2.Model.Couleur.Vert: return Couleur.Vert;
                case Basket2.Model.Couleur.Violet: return Couleur.Violet;
                default: return Couleur.Noir;
            }
        }
        public static string getColor(Couleur c) {
            switch (c) {
                case Couleur.Blanc: return "Blanc";
                case Couleur.Bleu: return "Bleu";
                case Couleur.Gris: return "Gris";
                case Couleur.Jaune: return "Jaune";
                case Couleur.Marron: return "Marron";
                case Couleur.Noir: return "Noir";
                case Couleur.Orange: return "Orange";
                case Couleur.Rose: return "Rose";
                case Couleur.Rouge: return "Rouge";
                case Couleur.Turquoise: return "Turquoise";
                case Couleur.Vert: return "Vert";
                case Couleur.Violet: return "Violet";
                default: return "Noir";
            }
        }


        public static Surclassement getSurclassement(TypeSurclassement s) {
            switch (s) {
                case TypeSurclassement.D: return Surclassement.Departemental;
                case TypeSurclassement.N: return Surclassement.National;
                case TypeSurclassement.R: return Surclassement.Regional;
                default: throw new System.Exception();
            }
        }

        private static Basket2.Import.Model.TypeMoment getMoment(MomentReclamation m) {
            switch (m) {
                case MomentReclamation.Aps1erBallonMort: return TypeMoment.ApresPremierBallonMort;
                case MomentReclamation.Au1erBallonMort: return TypeMoment.AuPremierBallonMort;
                default: return TypeMoment.Immediatement;
            }

        }

        #endregion


    }


    public class dataFDMGenerationContext {
        private Dictionary<FauteEventArgs, uint> fautesIndex;
        private Dictionary<Joueur, uint> joueursIndex;

        public dataFDMGenerationContext() {
            this.fautesIndex = new Dictionary<FauteEventArgs, uint>();
            this.joueursIndex = new Dictionary<Joueur, uint>();
        }

        internal uint getIdOfFaute(FauteEventArgs f) {
            if (fautesIndex.ContainsKey(f)) return fautesIndex[f];
            var res = (uint)(fautesIndex[f] = (uint)(fautesIndex.Count + 1));
            return res;
        }

        internal uint getIdOfJoueur(Joueur j) {
            if (joueursIndex.ContainsKey(j)) return joueursIndex[j];
            var res = (uint)(joueursIndex[j] = (uint)(joueursIndex.Count + 1));
            return res;
        }
    }
}
