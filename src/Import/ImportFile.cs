/*
 * Reads a ZIP archive from the stream and turns its XML entries into team rosters, other licence
 * holders, a match, regulations and a configuration, validating each XML entry against embedded
 * schemas as it is deserialized. Plain-text entries supply the latest version number and an
 * optional update message and information text. The shared reader settings and the
 * ValidationErrorReceiver link schema errors back to the entry being read, so a bad entry stops
 * the import. After the archive is read, the constructor checks that the match exists, that every
 * regulation image is a valid JPEG or PNG, and that all regulations the match needs are present.
 * It then sorts the other licence holders by name.
 */
using System;
using System.Collections.Generic;
using Basket2.Import.Model;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Text.RegularExpressions;
using System.Windows;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Drawing;
using System.Drawing.Imaging;

namespace Basket2.Import
{
    /// <summary>
    /// Collects schema validation events raised by readers built from the shared settings; it keeps
    /// only the latest message, and once the flag is set it is never cleared.
    /// </summary>
    class ValidationErrorReceiver
    {
        bool _hasError = false;
        private string _message;

        public bool hasError()
        {
            return _hasError;
        }

        public string getMessage()
        {
            return _message;
        }

        public void validationEventHandler(object sender, ValidationEventArgs args)
        {
            _message = args.Message;
            _hasError = true;
        }
    }

    class ImportFile
    {
        public List<LicenciesLicencie> licenciesA { get; private set; }
        public List<LicenciesLicencie> licenciesB { get; private set; }
        public List<LicenciesLicencie> licenciesOfficels { get; private set; }
        public RencontreLight rencontre { get; private set; }
        public Dictionary<string, Reglement> reglements { get; private set; }
        public Configuration configuration { get; private set; }

        public Version latestVersion { get; private set; }
        public string updateMessage { get; private set; }

        public int informationVersion { get; private set; }
        public string information { get; private set; }


        /// <summary>
        /// If building the settings throws DirectoryNotFoundException, the same build is tried once
        /// more with a second path; any other exception, or a second failure, reaches the caller.
        /// </summary>
        public static XmlReaderSettings getXmlSettings()
        {
            try
            {
                return getXmlSettings("..\\..\\");
            }
            catch (DirectoryNotFoundException)
            {
                return getXmlSettings("..\\..\\..\\Basket2\\");
            }
        }
        private static XmlReaderSettings getXmlSettings(String basePath)
        {
            // All nine schemas go into one set, so any entry type can be validated with the same
            // settings whatever elements it uses.
            string[] filesNames = { "regles", "informations",
                                 "idchampionnat", "types","licencies","rencontre", "reglement","configuration", "GestionBackup" };
            XmlReaderSettings xmlSettingsSchema = new XmlReaderSettings();
            foreach (var name in filesNames)
            {
                var res = Application.GetContentStream(new Uri("files/schemas/" + name + ".xsd", UriKind.Relative));
                XmlReader xsd = XmlReader.Create(res.Stream);
                // A null target namespace makes the set use the namespace declared inside each
                // schema file.
                xmlSettingsSchema.Schemas.Add(null, xsd);
            }
            // Without Schema validation, readers built from these settings would parse the XML
            // without checking it against the schemas.
            xmlSettingsSchema.ValidationType = ValidationType.Schema;
            return xmlSettingsSchema;
        }

        public ImportFile(Stream stream)
        {
            licenciesA = new List<LicenciesLicencie>();
            licenciesB = new List<LicenciesLicencie>();
            licenciesOfficels = new List<LicenciesLicencie>();
            rencontre = null;
            reglements = new Dictionary<string, Reglement>();
            configuration = null;

            // Any .xml file under licencies/ matches, including equipe_a.xml and equipe_b.xml;
            // those two are tested by exact name earlier in the chain, so they never reach this
            // list.
            Regex licenciesOfficelsPattern = new Regex("^licencies/.*\\.xml$");
            // Regulations may use any of three extensions; configurationPattern accepts both
            // configuration.xml and configuration-v2.xml, and whichever is read last sets the
            // configuration.
            Regex reglementsPattern = new Regex("^reglements/.*\\.(xml|em3reg|emreg)$");
            Regex configurationPattern = new Regex("^configuration(-v2)?\\.xml$");

            XmlSerializer xmlSerializerLicencies = new XmlSerializer(typeof(Licencies));
            XmlSerializer xmlSerializerRencontre = new XmlSerializer(typeof(RencontreLight));
            XmlSerializer xmlSerializerReglement = new XmlSerializer(typeof(Reglement));
            XmlSerializer xmlSerializerConfiguration = new XmlSerializer(typeof(Configuration));


            XmlReaderSettings xmlSettingsSchema = getXmlSettings();
            ValidationErrorReceiver validationErrorReceiver = new ValidationErrorReceiver();
            // The handler is attached once to the shared settings, so every XmlReader created in
            // the loop reports to the same receiver.
            xmlSettingsSchema.ValidationEventHandler += new ValidationEventHandler(validationErrorReceiver.validationEventHandler);

            using (var zipFile = new ZipInputStream(stream))
            {
                ZipEntry zipEntry;
                byte[] buffer = new byte[4096];
                while ((zipEntry = zipFile.GetNextEntry()) != null)
                {
                    try
                    {
                        if (zipEntry.IsFile)
                        {
                            using (MemoryStream memoryStream = new MemoryStream())
                            {
                                // The entry is fully buffered and rewound so the deserializer
                                // reads from position zero and the ZIP stream can move on to the
                                // next entry.
                                StreamUtils.Copy(zipFile, memoryStream, buffer);
                                memoryStream.Seek(0, SeekOrigin.Begin);

                                if (zipEntry.IsFile && zipEntry.Name == "licencies/equipe_a.xml")
                                {
                                    Console.WriteLine("Fichier licencies equipe A trouvé : " + zipEntry.Name);
                                    licenciesA.AddRange(((Licencies)xmlSerializerLicencies.Deserialize(XmlReader.Create(memoryStream, xmlSettingsSchema))).licencie);
                                }
                                else if (zipEntry.IsFile && zipEntry.Name == "licencies/equipe_b.xml")
                                {
                                    Console.WriteLine("Fichier licencies equipe B trouvé : " + zipEntry.Name);
                                    licenciesB.AddRange(((Licencies)xmlSerializerLicencies.Deserialize(XmlReader.Create(memoryStream, xmlSettingsSchema))).licencie);
                                }
                                else if (zipEntry.IsFile && licenciesOfficelsPattern.IsMatch(zipEntry.Name))
                                {
                                    Console.WriteLine("Fichier licencies autres trouvé : " + zipEntry.Name);
                                    licenciesOfficels.AddRange(((Licencies)xmlSerializerLicencies.Deserialize(XmlReader.Create(memoryStream, xmlSettingsSchema))).licencie);
                                }
                                else if (zipEntry.IsFile && zipEntry.Name == "rencontre.xml")
                                {
                                    Console.WriteLine("Fichier rencontre trouvé : " + zipEntry.Name);
                                    rencontre = (RencontreLight)xmlSerializerRencontre.Deserialize(XmlReader.Create(memoryStream, xmlSettingsSchema));
                                }
                                else if (zipEntry.IsFile && reglementsPattern.IsMatch(zipEntry.Name))
                                {
                                    Console.WriteLine("Fichier reglement trouvé : " + zipEntry.Name);
                                    var reglement = (Reglement)xmlSerializerReglement.Deserialize(XmlReader.Create(memoryStream, xmlSettingsSchema));
                                    // Regulations are keyed as category id, a dash and
                                    // championship id, for example category "U13" and championship
                                    // "42" give "U13-42"; a later entry with the same key replaces
                                    // the earlier one.
                                    reglements[reglement.informations.categorie.id + "-" + reglement.informations.championnat.id] = reglement;
                                }
                                else if (zipEntry.IsFile && configurationPattern.IsMatch(zipEntry.Name))
                                {
                                    Console.WriteLine("Fichier configuration trouvé : " + zipEntry.Name);
                                    configuration = (Configuration)xmlSerializerConfiguration.Deserialize(XmlReader.Create(memoryStream, xmlSettingsSchema));
                                }
                                else if (zipEntry.IsFile && zipEntry.Name == "_latest_version.txt")
                                {
                                    Console.WriteLine("Fichier latest_version trouvé : " + zipEntry.Name);
                                    using (var sr = new StreamReader(memoryStream))
                                    {
                                        // This file only sets the version when nothing has set it
                                        // yet, so when both version files exist the v2 file wins
                                        // in either order.
                                        if (latestVersion == null)
                                        {
                                            latestVersion = new Version(sr.ReadToEnd().Trim());
                                        }
                                    }
                                }
                                else if (zipEntry.IsFile && zipEntry.Name == "_latest_version-v2.txt")
                                {
                                    Console.WriteLine("Fichier latest_version v2 trouvé : " + zipEntry.Name);
                                    using (var sr = new StreamReader(memoryStream))
                                    {
                                        // Expected lines are the version, the update message, an
                                        // integer information version and the information text;
                                        // trimming each line also drops the carriage return of
                                        // CRLF endings.
                                        var lines = sr.ReadToEnd().Trim().Split('\n');
                                        if (lines.Length >= 1)
                                        {
                                            // Split always returns at least one element, so this
                                            // runs for every v2 file; a malformed version or a
                                            // non-integer third line throws and aborts the import.
                                            latestVersion = new Version(lines[0].Trim());
                                        }
                                        if (lines.Length >= 2)
                                        {
                                            updateMessage = lines[1].Trim();
                                        }
                                        if (lines.Length >= 3)
                                        {
                                            informationVersion = int.Parse(lines[2].Trim());
                                        }
                                        if (lines.Length >= 4)
                                        {
                                            information = lines[3].Trim();
                                        }
                                    }
                                }
                                else
                                {
                                    Console.WriteLine("Unknown file : " + zipEntry.Name);
                                }

                                // Checked after each entry so the error message can carry the name
                                // of the entry whose validation failed.
                                if (validationErrorReceiver.hasError())
                                {
                                    throw new Exception(zipEntry.Name + " : " + validationErrorReceiver.getMessage());
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Every failure, including validation errors and parse exceptions, is
                        // wrapped with the entry name, which keeps the inner exception for
                        // details.
                        throw new Exception("Error while reading file " + zipEntry.Name, e);
                    }
                }
            }

            // The match entry is the only required file; rosters, configuration and version files
            // may be absent without error.
            if (rencontre == null)
            {
                throw new Exception("Données de rencontre introuvables");
            }
            foreach (var reglement in reglements.Values)
            {
                Bitmap image;
                try
                {
                    // The image bytes come from the regulation's information block; anything
                    // Bitmap cannot decode is reported with the same message as a wrong format.
                    image = new Bitmap(new MemoryStream(reglement.informations.image));
                }
                catch (Exception)
                {
                    throw new Exception("L'image contenue dans le règlement est invalide");
                }
                // Only JPEG or PNG images with positive dimensions are accepted, whatever the
                // regulation's source file extension.
                if (image.Width <= 0 || image.Height <= 0 || !(image.RawFormat.Equals(ImageFormat.Jpeg) || image.RawFormat.Equals(ImageFormat.Png)))
                {
                    throw new Exception("L'image contenue dans le règlement est invalide");
                }
            }
            // The match and both of its teams name a regulation by the same
            // "category-championship" key used above, so each must have been loaded from the
            // archive.
            if (!reglements.ContainsKey(rencontre.reglement) || !reglements.ContainsKey(rencontre.equipes[0].reglement) || !reglements.ContainsKey(rencontre.equipes[1].reglement))
            {
                throw new Exception("Reglement manquant");
            }


            // Sorting is by last name, then first name on ties, using the current culture's string
            // comparison.
            licenciesOfficels.Sort(delegate (LicenciesLicencie l1, LicenciesLicencie l2)
            {
                int res = string.Compare(l1.nom, l2.nom);
                if (res == 0)
                {
                    return string.Compare(l1.prenom, l2.prenom);
                }
                else
                {
                    return res;
                }
            });
        }
    }
}
