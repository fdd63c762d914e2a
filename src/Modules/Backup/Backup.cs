/*
 * Saves a Rencontre to path with BinaryFormatter. When the file already exists and r.Closured is
 * false, the old file is renamed first; otherwise FileMode.Create overwrites it.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Schema;
using System.Xml.Serialization;
using Basket2.Backup;
using Basket2.Import;
using Basket2.Model;

namespace Basket2.Modules.Backup
{
    static class Backup
    {
        public static void SerializeRencontre(Rencontre r, string path)
        {
            if (File.Exists(path) && !r.Closured)
            {
                // le fichier existe déjà on le renomme
                string dirname = Path.GetDirectoryName(path);
                string name = Path.GetFileNameWithoutExtension(path);
                string ext = Path.GetExtension(path);
                int i = 1;
                // Finds the smallest free suffix: with match.em and match-1.em present, the old
                // file becomes match-2.em.
                while (File.Exists(Path.Combine(dirname, name + "-" + i + ext))) { i++; }
                File.Move(path, Path.Combine(dirname, name + "-" + i + ext));
            }

            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream m = File.Open(path, FileMode.Create))
            {
                bf.Serialize(m, r);
            }
        }
    }
}
