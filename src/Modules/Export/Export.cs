/*
 * Packages a match into a password-protected zip held in memory: the binary-serialized Rencontre,
 * its export data as XML, and five PDF reports. SHA-1 hex digests of the first three entries are
 * joined with '|' and followed by the caller's code. That text is encrypted with Crypto.RSACrypt
 * and stored as a final hashs.rsa entry. putFileInZip both hashes and writes each entry, rewinding
 * the source stream around the hash so the full content is copied.
 */
using Basket2.Biblio.PDF;
using Basket2.Import.Model;
using Basket2.Model;
using Basket2.Modules.Security;
using Basket2.Modules.Utils;
using ICSharpCode.SharpZipLib.Zip;
using log4net;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;

namespace Basket2.Modules.Export
{
    public static class Export
    {
        private static string PASSWORD_1 = "PASSWORD_1_PLACEHOLDER";
        private static string PASSWORD_2 = "PASSWORD_2_PLACEHOLDER";

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        internal static byte[] genere(Rencontre r, string code)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipOutputStream zipOutStream = new ZipOutputStream(ms))
                {
                    // The archive password is the concatenation of the two constants, with
                    // PASSWORD_2 first.
                    zipOutStream.Password = PASSWORD_2 + PASSWORD_1;
                    dataFDM data = r.ExportFDM;
                    XmlSerializer xml = new XmlSerializer(typeof(dataFDM));
                    StringBuilder sb = new StringBuilder();
                    using (MemoryStream secure = new MemoryStream())
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        bf.Serialize(secure, r);
                        // Each putFileInZip call returns the entry's SHA-1 digest as 40 uppercase
                        // hex characters; only the digests of save.em, data.xml and marque.pdf are
                        // appended to sb.
                        sb.Append(Export.putFileInZip(zipOutStream, secure, "save.em"));
                    }
                    sb.Append("|");

                    using (MemoryStream secure = new MemoryStream())
                    {
                        xml.Serialize(secure, data);
                        sb.Append(Export.putFileInZip(zipOutStream, secure, "data.xml"));
                    }
                    sb.Append("|");


                    using (MemoryStream secure = new MemoryStream())
                    {
                        PDFMarque.genere(data, secure, null);
                        sb.Append(Export.putFileInZip(zipOutStream, secure, "marque.pdf"));
                    }
                    sb.Append("|");

                    using (MemoryStream protectPDF = new MemoryStream())
                    {
                        PDFHisto.genere(data, protectPDF, null);
                        // The remaining four PDFs are zipped, but their digests are not kept, so
                        // hashs.rsa covers only the first three entries.
                        Export.putFileInZip(zipOutStream, protectPDF, "histo.pdf");
                    }

                    using (MemoryStream protectPDF = new MemoryStream())
                    {
                        PDFRemarques.genere(data, protectPDF, null);
                        Export.putFileInZip(zipOutStream, protectPDF, "rmq.pdf");
                    }

                    using (MemoryStream protectPDF = new MemoryStream())
                    {
                        StatsPDF.genere(data, protectPDF, null);
                        Export.putFileInZip(zipOutStream, protectPDF, "stats.pdf");
                    }

                    using (MemoryStream protectPDF = new MemoryStream())
                    {
                        StatsDPDF.genere(data, protectPDF);
                        putFileInZip(zipOutStream, protectPDF, "stats_detaillees.pdf");
                    }

                    sb.Append(code);

                    // The encrypted text is three digests, each followed by '|', then code: 3 × 41
                    // = 123 characters plus the code's length. All of it must fit in one RSA block
                    // for Crypto.RSACrypt.
                    byte[] hashs = Crypto.RSACrypt(Encoding.ASCII.GetBytes(sb.ToString()));
                    zipOutStream.PutNextEntry(new ZipEntry("hashs.rsa"));
                    zipOutStream.Write(hashs, 0, hashs.Length);
                }
                // Read only after the zip stream has been disposed, which finishes the archive;
                // MemoryStream.ToArray still works once the stream is closed.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Rewinds before hashing and again before copying, because ComputeHash reads to the end
        /// and Utils.Stream.copy expects to start at the beginning. The returned digest therefore
        /// covers exactly the bytes written to the entry.
        /// </summary>
        private static string putFileInZip(ZipOutputStream stream, System.IO.Stream file, string filename)
        {
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            file.Seek(0, SeekOrigin.Begin);
            byte[] hashValue = sha1.ComputeHash(file);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hashValue.Length; i++)
            {
                sb.AppendFormat("{0:X2}", hashValue[i]);
            }
            file.Seek(0, SeekOrigin.Begin);
            stream.PutNextEntry(new ZipEntry(filename));
            Basket2.Modules.Utils.Stream.copy(file, stream);
            return sb.ToString();
        }

    }
}
