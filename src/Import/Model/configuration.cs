/*
 * Holds the application's XML configuration as one shared instance that loads lazily and can be
 * replaced by a newer revision. getInstance first returns the cached object, then tries the
 * per-user file configuration-v2.xml, then the copy bundled as an application resource, and
 * returns null if both fail. ReadConfiguration validates the XML while it deserializes it.
 * UpdateConfig writes a configuration with a higher rev to the per-user file and installs it as
 * the shared instance, under a lock. The diploma and licence lookup dictionaries are built from
 * the deserialized arrays on first use and cached on the instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using Basket2.Biblio;

namespace Basket2.Import.Model {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.1432")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlRootAttribute("configuration", Namespace="", IsNullable=false)]
    public class Configuration {

        /// <summary>
        /// UpdateConfig takes this lock, but getInstance does not.
        /// </summary>
        [NonSerialized]
        public static object _lock = new object();
        [NonSerialized]
        private static Configuration _instance = null;

        /// <summary>
        /// Lazy cache for licencesByType. It is built once and is not rebuilt if licences is later
        /// replaced on the same object.
        /// </summary>
        [NonSerialized]
        private Dictionary<string, Licence> _licencesByType;
        /// <summary>
        /// Lazy cache for diplomesByLevel, with the same build-once rule as the licence cache.
        /// </summary>
        [NonSerialized]
        private Dictionary<int, KeyValuePair<string, string>> _diplomesByLevel;

        private ConfigurationExternal externalField;
        
        private ConfigurationDiplome[] diplomesField;
        
        private ConfigurationLicences1 licencesField;
        
        private Regles reglementParDefautField;
        
        private InformationsReglement informationsParDefautField;
        
        private CustomizationReglement reglementConfigurationField;
        
        private double timingMarginField;
        
        /// <summary>
        /// Tells whether the XML contained a timingMargin element; timingMarginOrDefault reads it
        /// to choose between the stored value and zero.
        /// </summary>
        private bool timingMarginFieldSpecified;
        
        private System.DateTime generatedField;
        
        private uint revField;

        /// <summary>
        /// Returns true only when cfg has a strictly higher rev than the current instance and has
        /// been written to disk. For example, with a current rev of 3, a cfg with rev 4 is saved
        /// and installed, while a cfg with rev 3 or 2 returns false and nothing is written. If
        /// writing fails, a warning is shown and false is returned.
        /// </summary>
        public static bool UpdateConfig(Configuration cfg)
        {
            lock (_lock)
            {
                if (getInstance().rev < cfg.rev)
                {
                    try
                    {
                        using (var output = File.Create(Application.UserAppDataPath + "\\configuration-v2.xml"))
                        {
                            var ser = new System.Xml.Serialization.XmlSerializer(typeof(Configuration));
                            ser.Serialize(output, cfg);
                            // This runs only after Serialize returns, so a failed write leaves the
                            // previous instance in place.
                            _instance = cfg;
                        }
                        return true;
                    }
                    catch (Exception)
                    {
                        Mediator.Instance.SendMessage(Basket2.Properties.Strings.WarningMessageBox, "Erreur lors de la mise à jour de la configuration.");
                        return false;
                    }
                }
                return false; // No config update is needed
            }
        }


        [System.Xml.Serialization.XmlIgnore]
        public Dictionary<int, KeyValuePair<string, string>> diplomesByLevel
        {
             get
            {
                if (_diplomesByLevel == null)
                {
                    // Keys are diploma levels cast to int, and each value pairs the id with the
                    // element text. ToDictionary throws if two diplomas share a level.
                    _diplomesByLevel = diplomes.ToDictionary(d => (int)d.level, d=> new KeyValuePair<string, string>(d.id, d.Value));
                }
                 return this._diplomesByLevel;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public Dictionary<string, Licence> licencesByType
        {
            get
            {
                if(_licencesByType == null)
                {
                    // Licences are keyed by their type, and a repeated type makes ToDictionary
                    // throw.
                    _licencesByType = licences.licence.ToDictionary(l => l.type, l => l);
                }
                return this._licencesByType;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double timingMarginOrDefault
        {
            get
            {
                // When the element was absent from the XML, this returns 0 rather than the unset
                // field.
                if(this.timingMarginSpecified)
                {
                    return this.timingMargin;
                }

                return 0;
            }
        }

        /// <summary>
        /// Validation errors reported by the reader are collected by the receiver instead of
        /// stopping the read. Once deserialization ends, any collected error is rethrown as a
        /// single Exception carrying the receiver's message, so a structurally readable but invalid
        /// document is rejected.
        /// </summary>
        private static Configuration ReadConfiguration(Stream contents)
        {
            var receiver = new ValidationErrorReceiver();
            var dlds = ImportFile.getXmlSettings();
            dlds.ValidationEventHandler += receiver.validationEventHandler;
            var ser = new System.Xml.Serialization.XmlSerializer(typeof (Configuration));
            var dataFDMFile = (Configuration)ser.Deserialize(System.Xml.XmlReader.Create(contents, dlds));
            if (receiver.hasError())
                throw new Exception(receiver.getMessage());
            return dataFDMFile;
        }

        /// <summary>
        /// Each failed source shows a warning message and falls through to the next source. After
        /// both fail, the method returns null and _instance stays null, so the next call tries both
        /// sources again.
        /// </summary>
        public static Configuration getInstance()
        {
            if(_instance != null)
            {
                return _instance;
            }


            var localSettingsFile = Application.UserAppDataPath + "\\configuration-v2.xml";

            if (File.Exists(localSettingsFile))
            {
                try
                {
                    using (var contents = File.OpenRead(localSettingsFile))
                    {
                        _instance = ReadConfiguration(contents);
                        return _instance;
                    }
                }
                catch (Exception)
                {
                    Mediator.Instance.SendMessage(Basket2.Properties.Strings.WarningMessageBox, "Impossible de lire la configuration locale.");   
                }
            }
              try
                {
                    // This loads the configuration bundled with the application as a relative
                    // resource. A missing resource ends in the catch below.
                    _instance = ReadConfiguration(System.Windows.Application.GetResourceStream(new System.Uri("config/configuration-v2.xml", System.UriKind.Relative)).Stream);
                    return _instance;
                }
                catch (Exception)
                {
                    Mediator.Instance.SendMessage(Basket2.Properties.Strings.WarningMessageBox, "Impossible de lire la configuration. Fermez et ouvrez à nouveau e-Marque.\nSi le problème persiste, contactez le support.");   
               
                }
              return null;
        }

        /// <summary>
        /// A non-empty local override of the download address wins. Otherwise the address comes
        /// from the shared instance's external element, not from this object's own.
        /// </summary>
        public string getAdresseTelechargement()
        {
            if (!string.IsNullOrEmpty(Basket2.Modules.Configuration.ConfigLocale.externalGet))
            {
                return Basket2.Modules.Configuration.ConfigLocale.externalGet;
            }

            return Configuration.getInstance().external.get;
        }

        /// <summary>
        /// Falls back to the USERPROFILE environment variable when no local save path is set.
        /// </summary>
        public string getCheminSauvegarde()
        {
            var savePath = Basket2.Modules.Configuration.ConfigLocale.userPath;
            if (!string.IsNullOrEmpty(savePath))
            {
                return savePath;
            }

            return Environment.GetEnvironmentVariable("USERPROFILE");
        }
                
        public ConfigurationExternal external {
            get {
                return this.externalField;
            }
            set {
                this.externalField = value;
            }
        }
        
        /// <summary>
        /// The array is written as a diplomes element that wraps one diplome child per entry.
        /// </summary>
        [global::System.Xml.Serialization.XmlArrayItemAttribute("diplome", IsNullable=false)]
        public ConfigurationDiplome[] diplomes {
            get {
                return this.diplomesField;
            }
            set {
                this.diplomesField = value;
            }
        }
        
        public ConfigurationLicences1 licences {
            get {
                return this.licencesField;
            }
            set {
                this.licencesField = value;
            }
        }
        
        public Regles reglementParDefaut {
            get {
                return this.reglementParDefautField;
            }
            set {
                this.reglementParDefautField = value;
            }
        }
        
        public InformationsReglement informationsParDefaut {
            get {
                return this.informationsParDefautField;
            }
            set {
                this.informationsParDefautField = value;
            }
        }
        
        public CustomizationReglement reglementConfiguration {
            get {
                return this.reglementConfigurationField;
            }
            set {
                this.reglementConfigurationField = value;
            }
        }
        
        public double timingMargin {
            get {
                return this.timingMarginField;
            }
            set {
                this.timingMarginField = value;
            }
        }
        
        [global::System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timingMarginSpecified {
            get {
                return this.timingMarginFieldSpecified;
            }
            set {
                this.timingMarginFieldSpecified = value;
            }
        }
        
        /// <summary>
        /// The "date" data type writes only the calendar date, so any time of day is dropped.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute(DataType="date")]
        public System.DateTime generated {
            get {
                return this.generatedField;
            }
            set {
                this.generatedField = value;
            }
        }
        
        /// <summary>
        /// Revision number that UpdateConfig compares to decide whether an incoming configuration
        /// replaces the current one.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public uint rev {
            get {
                return this.revField;
            }
            set {
                this.revField = value;
            }
        }
    }

}
