/*
 * Holds a championship's name, code and category, plus contact text and up to three mail address
 * strings. An instance comes from an XML node, from a placeholder constructor for meetings built
 * outside the XML, or as a copy of another instance. Every property has a private setter, so
 * outside code can only read the values set by the constructors and the node loader.
 */
using Basket2.Biblio;
using System;
using System.Linq;
using System.Xml;

namespace Basket2.Model
{
    [Serializable]
    class Championnat
    {
        private string _nom;
        public string nom { get { return _nom; } private set { this._nom = value; } }

        private string _code;
        public string code { get { return _code; } private set { this._code = value; } }

        private string _coordonnees;
        public string Coordonnees { get { return _coordonnees; } private set { this._coordonnees = value; } }

        private string _mailListe;
        public string MailListe { get { return _mailListe; } private set { this._mailListe = value; } }

        private string _adresseMail1;
        public string AdresseMail1 { get { return _adresseMail1; } private set { this._adresseMail1 = value; } }
        private string _adresseMail2;
        public string AdresseMail2 { get { return _adresseMail2; } private set { this._adresseMail2 = value; } }
        private string _adresseMail3;
        public string AdresseMail3 { get { return _adresseMail3; } private set { this._adresseMail3 = value; } }

        private CatChampionnat _cat;
        public CatChampionnat cat { get { return _cat; } private set { this._cat = value; } }

        /// <summary>
        /// Constructeur du championnat, à partir d'un noeud XML
        /// </summary>
        /// <param name="reglementParDefaut"></param>
        /// <param name="championnat"></param>
        /// <param name="cat"></param>
        public Championnat(XmlNode reglementParDefaut, XmlNode championnat, CatChampionnat cat)
        {            
            // Both attributes must be present: a missing one makes the indexer return null, and
            // reading Value then throws NullReferenceException. Surrounding spaces are trimmed.
            nom = championnat.Attributes["nom"].Value.Trim();
            code = championnat.Attributes["code"].Value.Trim();     
            this.cat = cat;
        }

        /// <summary>
        /// Constructeur du championnat lors de la création d'une nouvelle rencontre hors-XML
        /// </summary>
        /// <param name="cat"></param>
        public Championnat(CatChampionnat cat) {
            // Placeholder values give a meeting created outside the XML a non-null name and code,
            // while the contact and mail properties stay null.
            nom = "Non Renseigné";
            code = "None";
            this.cat = cat;
        }

        /// <summary>
        /// Constructeur de copie (setup)
        /// </summary>
        /// <param name="champ"></param>
        public Championnat(Championnat champ)
        {
            // Copies every property one by one, contact fields included, so the copy starts with
            // the same values as champ.
            nom = champ.nom;
            code = champ.code;
            cat = champ.cat;

            Coordonnees =champ.Coordonnees;
            MailListe = champ.MailListe;
            AdresseMail1 = champ.AdresseMail1;
            AdresseMail2 = champ.AdresseMail2;
            AdresseMail3 = champ.AdresseMail3;
        }

        /// <summary>
        /// Reads each child element of f by tag name into the contact properties. Only coordonnees
        /// goes through cleanString, and the mail addresses are stored as raw inner text.
        /// </summary>
        private void loadReglementsFromNode(XmlNode f)
        {
            foreach (XmlElement r in f.ChildNodes.OfType<XmlElement>())
            {
                try
                {
                    switch (r.Name)
                    {
                        case "coordonnees":
                            this.Coordonnees = r.InnerText.cleanString();
                            break;
                        case "adressesMail1":
                            this.AdresseMail1 = r.InnerText;
                            break;
                        case "adressesMail2":
                            this.AdresseMail2 = r.InnerText;
                            break;
                        case "adressesMail3":
                            this.AdresseMail3 = r.InnerText;
                            break;
                        // Any other tag throws, and the catch below only logs the message. An
                        // unknown element is therefore skipped, and the loop goes on with the next
                        // child.
                        default:
                            throw new Exception("Element inconnu : " + r.Name);                            
                    }                    
                }
                catch (Exception e)
                {
                    Console.WriteLine("Erreur pendant le traitement du reglement : " + e.Message);
                }
            }
        }     
    }
}
