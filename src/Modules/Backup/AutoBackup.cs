/*
 * Keeps rolling backups of a match in the background. backup serializes a Rencontre into memory
 * and queues it with an XML descriptor. A single worker thread writes the bytes to every requested
 * path and then records the descriptor under the user's application data folder. After each fully
 * successful write, the files of the previous successful backup are deleted, so normally only the
 * latest set remains on disk. The previous run's descriptor is read once and kept in memory so
 * rencontreRecuperee can offer it for recovery.
 */
using Basket2.Modules.Async;
using Basket2.Model;
using System;
using System.IO;
using System.Threading;
using System.Linq;
using System.Windows.Forms;
using Basket2.Import;
using System.Xml.Serialization;
using Basket2.Backup;
using System.Xml.Schema;
using Basket2.Properties;
using Basket2.Modules.Utils;
using System.Xml;
using System.Runtime.Serialization.Formatters.Binary;

namespace Basket2.Modules.Backup
{
    /// <summary>
    /// One queued backup: the descriptor to record once the files are written, and the serialized
    /// match bytes, which the worker thread disposes after writing them.
    /// </summary>
    class AutoBackupBackup
    {
        public backupFile file;
        public System.IO.Stream data;
    }

    class AutoBackup
    {
        private static AutoBackup instance;

        public static AutoBackup getInstance()
        {
            if (AutoBackup.instance == null)
            {
                AutoBackup.instance = new AutoBackup();
            }
            return AutoBackup.instance;
        }

        /// <summary>
        /// Work queue between callers of backup and the worker thread; the worker loop runs until
        /// Dequeue yields null.
        /// </summary>
        private SizeQueue<AutoBackupBackup> queue = new SizeQueue<AutoBackupBackup>(32);
        private Thread thread;
        /// <summary>
        /// Descriptor found from a previous run, loaded by loadStore; once loaded it is never null
        /// again, becoming an empty backupFile when nothing usable was found.
        /// </summary>
        private backupFile recuperee;
        private XmlReaderSettings settings;
        private ValidationErrorReceiver receiver;
        private XmlSerializer serializer;

        private AutoBackup()
        {
            settings = ImportFile.getXmlSettings();
            receiver = new ValidationErrorReceiver();
            // Validation errors raised through these settings are collected by receiver, which
            // loadStore consults before accepting a descriptor it has read.
            settings.ValidationEventHandler += new ValidationEventHandler(receiver.validationEventHandler);
            serializer = new XmlSerializer(typeof(backupFile));
        }

        public void stopThread()
        {
            lock (this)
            {
                queue.Close();
            }
        }

        private void startThread()
        {
            lock (this)
            {
                // Only the first call creates the thread; later calls start nothing, even after
                // the worker has ended, because thread is never reset.
                if (thread == null)
                {
                    thread = new Thread(this.backupThread);
                    thread.Name = "Backup";
                    thread.Start();
                }
            }
        }

        /// <summary>
        /// Returns the recovered descriptor only when its paths array is non-null, otherwise null;
        /// loadStore guarantees recuperee is set before the check.
        /// </summary>
        public backupFile rencontreRecuperee()
        {
            loadStore();
            if (recuperee.paths != null)
            {
                return recuperee;
            }

            return null;
        }

        public void backup(Rencontre r, string[] paths)
        {
            // Serialization happens on the caller's thread, so the queued bytes reflect the match
            // as it is at this call. The MemoryStream is left positioned at its end, which is why
            // the worker rewinds it before each copy.
            this.startThread();

            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream m = new MemoryStream();
            try
            {
                bf.Serialize(m, r);
                this.queue.Enqueue(new AutoBackupBackup()
                {
                    data = m,
                    file = new backupFile
                    {
                        tempsJeu = XmlConvert.ToString(r.TempsJeuPeriode),
                        phaseRencontre = r.PhaseRencontre.ToString(),
                        paths = paths,
                        lieu = r.Lieu,
                        heureSauvegarde = DateTime.Now,
                        catChampionnat = r.Reglement.informations.categorie.Value,
                        championnat = r.Reglement.informations.championnat.Value,
                        date = r.DateRencontre,
                        equipeA = r.EquipeA.Nom,
                        equipeB = r.EquipeB.Nom,
                    }
                });
            }
            catch (Exception)
            {
                // When serialization fails, nothing is queued, so the previous backup stays the
                // latest one on disk.
                Console.WriteLine("Erreur lors de la sérialization automatique");
            }
        }


        private void loadStore()
        {
            // Locks the queue object rather than this, so it does not contend with startThread and
            // stopThread. The null check means the file is read only on the first call.
            lock (queue)
            {
                if (recuperee == null)
                {
                    try
                    {
                        using (FileStream r = File.Open(Application.UserAppDataPath + Strings.CheminFichierConfigBackup, FileMode.Open))
                        {
                            backupFile ba = (backupFile)serializer.Deserialize(r);
                            if (!receiver.hasError())
                            {
                                // Paths whose files no longer exist are dropped, and the
                                // descriptor is kept only if at least one file remains; for
                                // example, a two-path record with one file deleted becomes a
                                // one-path record.
                                ba.paths = ba.paths.Where(p => File.Exists(p)).ToArray();
                                if (ba.paths.Length > 0)
                                {
                                    recuperee = ba;
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                    // A missing or unreadable descriptor, a reported validation error, or no
                    // surviving file all end here with an empty record, so later calls skip the
                    // read.
                    if (recuperee == null)
                    {
                        recuperee = new backupFile();
                    }
                }
            }
        }

        private void backupThread()
        {
            // Loaded before the first write, because the worker overwrites the descriptor file and
            // the previous run's record would otherwise be lost.
            loadStore();
            AutoBackupBackup lastOk = null;
            AutoBackupBackup backup;
            while ((backup = this.queue.Dequeue()) != null)
            {
                bool error = false;
                // The same bytes are written to every path; error records whether any single path
                // failed.
                foreach (string path in backup.file.paths)
                {
                    try
                    {
                        if (!Directory.Exists(Path.GetDirectoryName(path)))
                        {
                            // le dossier n'existe pas. On le créé
                            Directory.CreateDirectory(Path.GetDirectoryName(path));
                        }
                        // Rewinds before each path, since Utils.Stream.copy reads Length bytes
                        // from the start and each copy leaves the stream at its end.
                        backup.data.Seek(0, SeekOrigin.Begin);
                        using (FileStream w = File.Create(path))
                        {
                            Utils.Stream.copy(backup.data, w);
                        }
                    }
                    catch (Exception)
                    {
                        error = true;
                    }
                    // on continue l'enregistrement des autres fichiers même en cas d'erreur
                }
                backup.data.Dispose();
                // The descriptor is rewritten and older files removed only when every path
                // succeeded, so a partial write never replaces the last complete backup.
                if (!error)
                {
                    try
                    {
                        using (FileStream r = File.Create(Application.UserAppDataPath + Strings.CheminFichierConfigBackup))
                        {
                            this.serializer.Serialize(r, backup.file);
                        }
                        // The previous set's files are removed only after the descriptor has been
                        // saved pointing to the new set.
                        if (lastOk != null)
                        {
                            foreach (string p in lastOk.file.paths)
                            {
                                Files.TryDelete(p);
                            }
                        }
                        lastOk = backup;
                    }
                    catch (Exception)
                    {
                        Console.WriteLine("AutoBackup : error while saving");
                    }
                }
            }
            // Reached when Dequeue yields null. Removing the descriptor and the last written files
            // leaves nothing for rencontreRecuperee to find on the next start, so only a run that
            // ends before this point leaves a recoverable backup.
            Files.TryDelete(Application.UserAppDataPath + Strings.CheminFichierConfigBackup);
            if (lastOk != null)
            {
                foreach (string path in lastOk.file.paths)
                {
                    Files.TryDelete(path);
                }
            }
        }
    }
}
