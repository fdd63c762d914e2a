/*
 * Uploads form data to a URL as one multipart/form-data POST, run as an asynchronous task that
 * reports progress. The whole body is first built in a MemoryStream, with raw bytes for
 * FileParameter values and text for strings, so its exact length can be sent as Content-Length. It
 * is then copied to the request in 1 KB chunks. Any failure is rethrown as an Exception with a
 * French user-facing message, and success returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

using Basket2.Modules.Async;

namespace Basket2.Modules.HTTP
{
    class HTTPExportTask : ASyncTask<Object>
    {
        private static readonly Encoding encoding = Encoding.UTF8;

        private string _url;
        private Dictionary<string, object> _data;

        public HTTPExportTask(string url, Dictionary<string, object> data)
        {
            _url = url;
            _data = data;
        }

        public override object run()
        {

            try
            {
                this.setCurrentActionAndProgress("Préparation de l'envoi", 0);
                // The boundary is ten dashes plus a GUID in N format (32 hex digits), which makes
                // it unlikely to appear inside the uploaded data.
                string formDataBoundary = String.Format("----------{0:N}", Guid.NewGuid());
                string contentType = "multipart/form-data; boundary=" + formDataBoundary;

                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(_url);
                request.Method = "POST";
                request.ContentType = contentType;
                request.UserAgent = "eMarque";
                request.KeepAlive = true;
                request.Credentials = System.Net.CredentialCache.DefaultCredentials;

                using (Stream formDataStream = new MemoryStream())
                {
                    // Parts after the first are preceded by CRLF, which ends the previous part's
                    // content before the next boundary line.
                    bool needsCLRF = false;

                    // Each entry becomes one part. Null values are skipped without writing a part.
                    // Any other type throws InvalidDataException, which the first catch reports as
                    // an internal error.
                    foreach (var param in _data)
                    {
                        if (needsCLRF)
                            formDataStream.Write(encoding.GetBytes("\r\n"), 0, encoding.GetByteCount("\r\n"));

                        needsCLRF = true;

                        if (param.Value is FileParameter)
                        {
                            FileParameter fileToUpload = (FileParameter)param.Value;

                            // Add just the first part of this param, since we will write the file data directly to the Stream
                            string header = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\";\r\nContent-Type: {3}\r\n\r\n",
                                formDataBoundary,
                                param.Key,
                                fileToUpload.FileName ?? param.Key,
                                fileToUpload.ContentType ?? "application/octet-stream");

                            // A missing FileName falls back to the parameter key, and a missing
                            // ContentType to application/octet-stream; the file bytes follow this
                            // header directly.
                            formDataStream.Write(encoding.GetBytes(header), 0, encoding.GetByteCount(header));

                            // Write the file data directly to the Stream, rather than serializing it to a string.
                            formDataStream.Write(fileToUpload.File, 0, fileToUpload.File.Length);
                        }
                        else if (param.Value is string)
                        {
                            // String values become a plain form field with no filename or content
                            // type.
                            string postData = string.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}",
                                formDataBoundary,
                                param.Key,
                                param.Value);
                            formDataStream.Write(encoding.GetBytes(postData), 0, encoding.GetByteCount(postData));
                        }
                        else if (param.Value != null)
                            throw new InvalidDataException();
                    }

                    // Add the end of the request.  Start with a newline
                    string footer = "\r\n--" + formDataBoundary + "--\r\n";
                    // The closing delimiter ends with two extra dashes: boundary B gives
                    // CRLF--B--CRLF after the last part.
                    formDataStream.Write(encoding.GetBytes(footer), 0, encoding.GetByteCount(footer));

                    // Content-Length is the exact buffered size, and it is set before
                    // GetRequestStream, as HttpWebRequest requires.
                    request.ContentLength = formDataStream.Length;
                    // Write the form values to the request.
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        formDataStream.Position = 0L;
                        int p = 0;
                        byte[] buffer = new byte[1024];
                        this.setCurrentActionAndProgress("Envoi du fichier", 0);
                        // Sends the body in 1 KB chunks and updates progress as a percentage of
                        // bytes sent: for a 5000-byte body, the first chunk reports 100*1024/5000
                        // = 20.
                        while (p < formDataStream.Length)
                        {
                            int l = formDataStream.Read(buffer, 0, 1024);
                            p += l;
                            requestStream.Write(buffer, 0, l);
                            this.setCurrentActionAndProgress("Envoi du fichier", (int)(100 * p / formDataStream.Length));
                        }
                    }

                    // GetResponse itself throws WebException for error statuses. Any other status
                    // that is not OK is turned into a WebException here, so both cases reach the
                    // same handler.
                    HttpWebResponse webResponse = (HttpWebResponse)request.GetResponse();
                    if (webResponse.StatusCode != HttpStatusCode.OK)
                    {
                        throw new WebException("Le serveur n'a pas pu traiter le fichier correctement. Veuillez réessayer.");
                    }
                    webResponse.Close();
                }
            }
            catch (InvalidDataException)
            {
                throw new Exception("Erreur interne au programe : Unrecognized parameter type for the post data");
            }
            catch (WebException t)
            {
                // Appends the WebException message to the user text, unlike the last handler,
                // which replaces every other failure with a generic connection message.
                throw new Exception("Le serveur n'a pas pu recevoir le fichier correctement, veuillez réessayer.\n" + "\n" + "Détails :\n" + t.Message);
            }
            catch (Exception)
            {
                throw new Exception("Impossible de transmettre le fichier. Vérifiez votre connexion et réessayez");
            }
            return null;
        }
    }

    /// <summary>
    /// Holds one uploaded file for HTTPExportTask. The shorter constructors pass null for filename
    /// and content type, which the task replaces with defaults.
    /// </summary>
    public class FileParameter
    {
        public byte[] File { get; set; }
        public string FileName { get; set; }
        public string ContentType { get; set; }

        public FileParameter(byte[] file) : this(file, null) { }
        public FileParameter(byte[] file, string filename) : this(file, filename, null) { }
        public FileParameter(byte[] file, string filename, string contenttype)
        {
            File = file;
            FileName = filename;
            ContentType = contenttype;
        }
    }
}
