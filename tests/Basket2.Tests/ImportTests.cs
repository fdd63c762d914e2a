/*
 * Checks that XML documents read and written through the program's serializable model classes pass
 * the program's XSD schemas. Schemas builds one validating XmlReaderSettings whose errors go to a
 * ValidationErrorReceiver. Lire deserializes through a reader made with those settings, and Ecrire
 * serializes a value to bytes so a test can feed them back into Lire. The tests validate the
 * built-in configuration resource and check its values, read an in-memory zip archive entry by
 * entry with one shared receiver, require malformed documents to raise a validation error, and
 * round-trip a backup index through the schemas.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Xml;
using System.Xml.Serialization;
using Basket2.Backup;
using Basket2.Import;
using Basket2.Import.Model;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace Basket2.Tests
{
    /// <summary>
    /// ImportFile lit ses schémas par Application.GetContentStream (WPF, absent sous Mono) : ces
    /// tests lisent les mêmes fichiers .xsd copiés à côté du programme, dans le même ordre.
    /// </summary>
    public class ImportTests
    {
        /// <summary>
        /// Loads every schema file into one schema set, each through its own reader that is
        /// disposed once added. The null target namespace lets each schema's own targetNamespace
        /// apply. One returned settings object can serve many readers, all reporting to the same
        /// receiver.
        /// </summary>
        private static XmlReaderSettings Schemas(ValidationErrorReceiver receiver)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            foreach (var name in new[] { "regles", "informations", "idchampionnat", "types", "licencies", "rencontre", "reglement", "configuration", "GestionBackup" })
            {
                using (XmlReader xsd = XmlReader.Create(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "files", "schemas", name + ".xsd")))
                {
                    settings.Schemas.Add(null, xsd);
                }
            }
            // Without ValidationType.Schema the reader ignores settings.Schemas and nothing would
            // be validated.
            settings.ValidationType = ValidationType.Schema;
            // With a handler attached, schema errors are reported to the receiver instead of being
            // thrown, so tests check receiver.hasError() rather than catching a validation
            // exception.
            settings.ValidationEventHandler += receiver.validationEventHandler;
            return settings;
        }

        /// <summary>
        /// Validation happens while the serializer pulls nodes from the reader, so when this
        /// returns the receiver already holds any error for this document.
        /// </summary>
        private static T Lire<T>(Stream stream, XmlReaderSettings settings)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(XmlReader.Create(stream, settings));
        }

        /// <summary>
        /// Returns the serialized bytes so a test can read them back through Lire and check that
        /// what the serializer writes also passes the schemas.
        /// </summary>
        private static byte[] Ecrire<T>(T valeur)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new XmlSerializer(typeof(T)).Serialize(ms, valeur);
                return ms.ToArray();
            }
        }

        // La configuration intégrée, ressource WPF du programme (config/configuration-v2.xml).
        private static byte[] ConfigurationIntegree()
        {
            // WPF compiles resources into the assembly's "<name>.g" resource set, read here from
            // the assembly that defines ImportFile.
            ResourceManager rm = new ResourceManager("Basket2.g", typeof(ImportFile).Assembly);
            // If the resource is missing, GetStream returns null and the test fails at CopyTo.
            using (Stream s = rm.GetStream("config/configuration-v2.xml"))
            using (MemoryStream ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }

        private static LicenciesLicencie Licencie(string licence, string nom, string prenom)
        {
            // Fills only the licence number, names and licence type; optional members stay unset,
            // which the archive test relies on for its second licensee.
            return new LicenciesLicencie { licence = licence, nom = nom, prenom = prenom, typeLicence = "A" };
        }

        [Fact]
        public void Configuration_integree_valide_et_lue()
        {
            ValidationErrorReceiver receiver = new ValidationErrorReceiver();
            Configuration cfg = Lire<Configuration>(new MemoryStream(ConfigurationIntegree()), Schemas(receiver));

            // getMessage() becomes the failure text, so a failing run shows what the schema
            // rejected.
            Assert.False(receiver.hasError(), receiver.getMessage());
            // external.get is a composite format string whose {0} receives the match code.
            Assert.Equal("http://127.0.0.1:8080/rencontres/AB123.zip", string.Format(cfg.external.get, "AB123"));
            Assert.StartsWith("http://127.0.0.1:8080/", cfg.external.send);
            Assert.Equal("D2", cfg.diplomesByLevel[2].Key);
            // The configuration's licencesByType table decides display: type T is hidden, type A
            // is shown.
            Assert.False(Licence.display("T", cfg.licencesByType));
            Assert.True(Licence.display("A", cfg.licencesByType));
            Assert.Equal(TimeSpan.FromMinutes(10), cfg.reglementParDefaut.dureePeriode_TS);
            Assert.Equal(2u, cfg.reglementParDefaut.phases.premiereMT.nbTpsMorts);
            Assert.Equal(3u, cfg.reglementParDefaut.phases.secondeMT.nbTpsMorts);
            Assert.Equal(4u, cfg.reglementParDefaut.phases.secondeMT.fautesEquipe);
            Assert.Equal(new[] { TimeSpan.FromMinutes(8), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(12) }, cfg.reglementConfiguration.dureePeriodeChoix_TS);
            // XmlSerializer sets a Specified flag only when the optional element is present, so
            // the built-in configuration has no timingMargin element.
            Assert.False(cfg.timingMarginSpecified);
            // Le contrôle d'image qu'ImportFile fait sur chaque règlement.
            Bitmap image = new Bitmap(new MemoryStream(cfg.informationsParDefaut.image));
            // The embedded default image must decode as a PNG with a nonzero width.
            Assert.True(image.Width > 0 && image.RawFormat.Equals(ImageFormat.Png));
        }

        [Fact]
        public void Archive_lue_entree_par_entree_avec_les_schemas()
        {
            byte[] config = ConfigurationIntegree();
            // The same configuration bytes supply the default information and rules here and are
            // also stored as an archive entry.
            Configuration defaut = Lire<Configuration>(new MemoryStream(config), Schemas(new ValidationErrorReceiver()));
            Reglement reglement = new Reglement
            {
                informations = defaut.informationsParDefaut,
                regles = defaut.reglementParDefaut,
                options = new CustomizationReglement { nbPeriodesChoix = new uint[] { 2 }, dureeTMChoix = new string[0] },
                updated = new DateTime(2026, 9, 1)
            };
            // Category and championship ids joined by a hyphen must equal the reglement key named
            // by the match, which the check near the end of this test confirms.
            reglement.informations.categorie.id = "SE";
            reglement.informations.championnat.id = "7";
            // statutEntraineurMin is a uint, so XmlSerializer writes it only when its Specified
            // flag is true; without the next line the element would be left out and the later
            // check for 2 would fail.
            reglement.regles.statutEntraineurMin = 2;
            reglement.regles.statutEntraineurMinSpecified = true;
            // An empty string is still written as an element, unlike null, so modeTournois comes
            // back non-null.
            reglement.regles.modeTournois = "";
            reglement.regles.restrictions = new ReglesRestrictions
            {
                rev = 1,
                restriction = new[] { new ReglesRestrictionsRestriction { cond = "L_T = 0", text = "Pas de licence T" } }
            };
            // Birth date and upgrade are set together with their Specified flags so both are
            // written; the second licensee of this team sets neither.
            LicenciesLicencie meneur = Licencie("VT123456", "Martin", "Léa");
            meneur.naissance = new DateTime(2004, 3, 2);
            meneur.naissanceSpecified = true;
            meneur.surclassement = Surclassement.Regional;
            meneur.surclassementSpecified = true;
            // An official with an address, to check that this optional member survives the round
            // trip.
            LicenciesLicencie arbitre = Licencie("VT999999", "Zola", "Paul");
            arbitre.adresse = "1 rue du Parquet";
            // Two teams are given because a match document with only one team fails the schema, as
            // the theory below shows.
            RencontreLight rencontre = new RencontreLight
            {
                id = "SE7-0042",
                codeChecksum = "E7",
                dateHeure = new DateTime(2026, 10, 3, 20, 30, 0),
                lieu = "Gymnase",
                reglement = "SE-7",
                equipes = new[]
                {
                    new RencontreLightEquipe { id = "100", nom = "Locaux", reglement = "SE-7" },
                    new RencontreLightEquipe { id = "200", nom = "Visiteurs", reglement = "SE-7", handicap = 3 }
                }
            };
            // Entry names decide the target type when reading back: names starting with licencies/
            // or reglements/, the exact name rencontre.xml, and anything else as Configuration.
            var entrees = new Dictionary<string, byte[]>
            {
                { "licencies/equipe_a.xml", Ecrire(new Licencies { licencie = new[] { meneur, Licencie("VT123457", "Petit", "Jo") } }) },
                { "licencies/equipe_b.xml", Ecrire(new Licencies { licencie = new[] { Licencie("VT223456", "Durand", "Ana") } }) },
                { "licencies/officiels.xml", Ecrire(new Licencies { licencie = new[] { arbitre } }) },
                { "rencontre.xml", Ecrire(rencontre) },
                { "reglements/se7.xml", Ecrire(reglement) },
                { "configuration-v2.xml", config }
            };
            MemoryStream archive = new MemoryStream();
            // Disposing the zip stream writes the central directory; IsStreamOwner = false keeps
            // it from also closing the MemoryStream that is read right after.
            using (ZipOutputStream zip = new ZipOutputStream(archive))
            {
                zip.IsStreamOwner = false;
                foreach (var entree in entrees)
                {
                    zip.PutNextEntry(new ZipEntry(entree.Key));
                    zip.Write(entree.Value, 0, entree.Value.Length);
                }
            }
            // Rewinds the archive, since writing left the position at its end.
            archive.Seek(0, SeekOrigin.Begin);

            // Comme ImportFile : un seul jeu de réglages et un seul receveur pour toute l'archive.
            ValidationErrorReceiver receiver = new ValidationErrorReceiver();
            XmlReaderSettings settings = Schemas(receiver);
            var lus = new Dictionary<string, object>();
            // ZipInputStream reads entries in order, and CopyTo on it stops at the end of the
            // current entry, so each MemoryStream holds exactly one document.
            using (ZipInputStream zip = new ZipInputStream(archive))
            {
                ZipEntry entry;
                while ((entry = zip.GetNextEntry()) != null)
                {
                    MemoryStream ms = new MemoryStream();
                    zip.CopyTo(ms);
                    ms.Seek(0, SeekOrigin.Begin);
                    if (entry.Name.StartsWith("licencies/"))
                        lus[entry.Name] = Lire<Licencies>(ms, settings);
                    else if (entry.Name == "rencontre.xml")
                        lus[entry.Name] = Lire<RencontreLight>(ms, settings);
                    else if (entry.Name.StartsWith("reglements/"))
                        lus[entry.Name] = Lire<Reglement>(ms, settings);
                    else
                        lus[entry.Name] = Lire<Configuration>(ms, settings);
                    // The receiver is never reset, so once an entry produces an error this
                    // assertion fails on that same entry and names it in the message.
                    Assert.False(receiver.hasError(), entry.Name + " : " + receiver.getMessage());
                }
            }

            Licencies equipeA = (Licencies)lus["licencies/equipe_a.xml"];
            Assert.Equal(2, equipeA.licencie.Length);
            Assert.Equal("Léa", equipeA.licencie[0].prenom);
            Assert.Equal(new DateTime(2004, 3, 2), equipeA.licencie[0].naissance);
            Assert.Equal(Surclassement.Regional, equipeA.licencie[0].surclassement);
            // The licensee created without an upgrade keeps its Specified flag false after
            // reading.
            Assert.False(equipeA.licencie[1].surclassementSpecified);
            Assert.Equal("Durand", ((Licencies)lus["licencies/equipe_b.xml"]).licencie[0].nom);
            Assert.Equal("1 rue du Parquet", ((Licencies)lus["licencies/officiels.xml"]).licencie[0].adresse);

            RencontreLight r = (RencontreLight)lus["rencontre.xml"];
            Assert.Equal("Visiteurs", r.equipes[1].nom);
            // The optional handicap of the second team survives the round trip.
            Assert.Equal(3u, r.equipes[1].handicap);
            Assert.Equal(new DateTime(2026, 10, 3, 20, 30, 0), r.dateHeure);

            // La clé sous laquelle ImportFile range le règlement est celle que nomme la rencontre.
            Reglement reg = (Reglement)lus["reglements/se7.xml"];
            Assert.Equal(r.reglement, reg.informations.categorie.id + "-" + reg.informations.championnat.id);
            Assert.Equal(2u, reg.regles.statutEntraineurMin);
            Assert.NotNull(reg.regles.modeTournois);
            Assert.Null(reg.regles.disableRemarks);
            Assert.Equal("L_T = 0", reg.regles.restrictions.restriction[0].cond);
            // Although the options list no period lengths and an empty timeout list, the
            // consolidated options hold one period length of 10 minutes and one timeout length of
            // 1 minute.
            CustomizationReglement options = reg.getConsolidatedOptions();
            Assert.Equal(new[] { TimeSpan.FromMinutes(10) }, options.dureePeriodeChoix_TS);
            Assert.Equal(new[] { TimeSpan.FromMinutes(1) }, options.dureeTMChoix_TS);
            // The configuration entry, read through the same shared settings, has rev 1.
            Assert.Equal(1u, ((Configuration)lus["configuration-v2.xml"]).rev);
        }

        /// <summary>
        /// Each case must leave at least one error in the receiver, whether or not the serializer
        /// manages to build an object.
        /// </summary>
        [Theory]
        // Licencié sans nom.
        [InlineData(typeof(Licencies), "<licencies><licencie><licence>VT1</licence><prenom>Jo</prenom><suspendu>false</suspendu></licencie></licencies>")]
        // Surclassement hors de l'énumération.
        [InlineData(typeof(Licencies), "<licencies><licencie><licence>VT1</licence><nom>Petit</nom><prenom>Jo</prenom><surclassement>Mondial</surclassement><suspendu>false</suspendu></licencie></licencies>")]
        // Une seule équipe.
        [InlineData(typeof(RencontreLight), "<rencontre><id>1</id><dateHeure>2026-10-03T20:30:00</dateHeure><reglement>SE-7</reglement><equipes><equipe><id>1</id><nom>Locaux</nom><reglement>SE-7</reglement><handicap>0</handicap></equipe></equipes></rencontre>")]
        // Temps de jeu qui n'est pas une durée.
        [InlineData(typeof(backupFile), "<backupFile><paths><path>a.em</path></paths><heureSauvegarde>2026-10-03T20:30:00</heureSauvegarde><tempsJeu>10 minutes</tempsJeu><date>2026-10-03T20:30:00</date></backupFile>")]
        public void Document_hors_schema_refuse(Type type, string xml)
        {
            ValidationErrorReceiver receiver = new ValidationErrorReceiver();
            try
            {
                // Schemas is called once per case, so each case has its own receiver and no error
                // carries over from another.
                new XmlSerializer(type).Deserialize(XmlReader.Create(new StringReader(xml), Schemas(receiver)));
            }
            catch (InvalidOperationException)
            {
                // Ce que les classes ne savent pas lire échoue aussi à la désérialisation.
            }
            // Only the receiver is checked: the exception caught above may or may not occur, but
            // the schema error must.
            Assert.True(receiver.hasError());
        }

        [Fact]
        public void Index_de_sauvegarde_ecrit_comme_AutoBackup_valide()
        {
            // Two paths are stored and compared in order after the round trip. XmlConvert writes
            // the playing time as an xs:duration, so 312.5 seconds becomes PT5M12.5S, which the
            // schema accepts, unlike the plain text of the rejected case above.
            backupFile index = new backupFile
            {
                paths = new[] { "/tmp/a.em", "/media/usb/a.em" },
                heureSauvegarde = DateTime.Now,
                phaseRencontre = "Match",
                tempsJeu = XmlConvert.ToString(TimeSpan.FromSeconds(312.5)),
                date = DateTime.Now,
                equipeA = "Locaux"
            };
            ValidationErrorReceiver receiver = new ValidationErrorReceiver();
            backupFile lu = Lire<backupFile>(new MemoryStream(Ecrire(index)), Schemas(receiver));

            Assert.False(receiver.hasError(), receiver.getMessage());
            Assert.Equal(index.paths, lu.paths);
            // Reading the duration back with XmlConvert gives the same 312.5 seconds.
            Assert.Equal(TimeSpan.FromSeconds(312.5), XmlConvert.ToTimeSpan(lu.tempsJeu));
        }
    }
}
