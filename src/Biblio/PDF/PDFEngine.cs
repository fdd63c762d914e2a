using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Basket2.Modules.PDF.Generator;

namespace Basket2.Biblio.PDF
{
    /// <summary>
    /// Page d'un document PDF décrite par un modèle XML (files/pdf/*.xml) :
    /// <code>
    /// &lt;page points="160"&gt;                         propriétés entières de la page
    ///   &lt;repere name="..." x="" y="" w="" h=""/&gt;   rectangles nommés, donnés à chaque champ
    ///   &lt;tag name="rencontre"&gt;                     chemin "rencontre"
    ///     &lt;field name="lieu" x="" y="" w="" h="" profile="default"/&gt;
    ///     &lt;tag name="equipe" number="0"&gt;           chemin "rencontre.equipe", numéro 0
    ///       &lt;tag name="joueur" number="1" count="12" dy="-15"&gt;   12 lignes, numéros 1 à 12
    ///         &lt;field name="faute" nb1="1" count="5" dx="12" .../&gt;  nb1 de 1 à 5
    ///   &lt;texte x="" y="" w="" h="" nb1="1" count="40" dy="-9"&gt;{0}&lt;/texte&gt;   texte fixe, {0} = nb1
    /// </code>
    /// (x, y) est le coin haut gauche en unités PDF, y compté depuis le bas de la page. count
    /// répète un tag (numéro + 1) ou un champ (nb1 + 1) en le décalant de dx, dy à chaque fois.
    /// En entrant dans un tag, onTag[chemin] est appelé avec son numéro. Pour un champ de chemin
    /// "a.b.c", onField["a"], puis onField["a.b"], puis onField["a.b.c"] sont essayés dans cet
    /// ordre : le premier qui répond true a traité le champ.
    /// </summary>
    public class PDFEngine<T>
    {
        private readonly XElement _page;
        private readonly Dictionary<string, Func<string, PDFEngineField, T, bool>> _onField;
        private readonly Dictionary<string, Action<string, int, T>> _onTag;
        private readonly Dictionary<string, PDFEngineRepere> _reperes;

        public Dictionary<string, int> properties;

        public PDFEngine(string path, Dictionary<string, Func<string, PDFEngineField, T, bool>> onField, Dictionary<string, Action<string, int, T>> onTag)
        {
            _onField = onField;
            _onTag = onTag;
            // Le modèle est cherché à côté du programme, comme les images de PDFEngineField.
            string fichier = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar));
            _page = XDocument.Load(fichier).Root;
            properties = _page.Attributes().ToDictionary(a => a.Name.LocalName, a => int.Parse(a.Value, CultureInfo.InvariantCulture));
            _reperes = _page.Elements("repere").ToDictionary(r => (string)r.Attribute("name"), r => new PDFEngineRepere
            {
                name = (string)r.Attribute("name"),
                x = nombre(r, "x", 0),
                y = nombre(r, "y", 0),
                w = nombre(r, "w", 0),
                h = nombre(r, "h", 0)
            });
        }

        /// <summary>
        /// Ajoute une page au document et la remplit avec le contexte.
        /// </summary>
        public void addToPdf(T context, PdfContentByte cb, Document document, PdfWriter writer, Dictionary<string, object> resources, PDFLogger logger)
        {
            document.NewPage();
            foreach (XElement e in _page.Elements())
            {
                dessiner(e, null, 0, 0, context, cb, writer, resources, logger);
            }
        }

        private void dessiner(XElement e, string parent, float dx, float dy, T context, PdfContentByte cb, PdfWriter writer, Dictionary<string, object> resources, PDFLogger logger)
        {
            string nom = (string)e.Attribute("name");
            string path = parent == null ? nom : parent + "." + nom;
            int count = (int)nombre(e, "count", 1);
            float pasX = nombre(e, "dx", 0);
            float pasY = nombre(e, "dy", 0);

            for (int i = 0; i < count; i++)
            {
                float x = dx + i * pasX;
                float y = dy + i * pasY;
                if (e.Name == "tag")
                {
                    Action<string, int, T> action;
                    if (_onTag.TryGetValue(path, out action))
                    {
                        action(path, (int)nombre(e, "number", 0) + i, context);
                    }
                    foreach (XElement enfant in e.Elements())
                    {
                        dessiner(enfant, path, x, y, context, cb, writer, resources, logger);
                    }
                }
                else if (e.Name == "field" || e.Name == "texte")
                {
                    PDFEngineField f = new PDFEngineField
                    {
                        logger = logger,
                        path = path,
                        name = nom,
                        x = nombre(e, "x", 0) + x,
                        y = nombre(e, "y", 0) + y,
                        w = nombre(e, "w", 0),
                        h = nombre(e, "h", 0),
                        profile = (string)e.Attribute("profile") ?? "default",
                        nbLines = (int)nombre(e, "nbLines", 1),
                        indent = nombre(e, "indent", 0),
                        nb1 = (int)nombre(e, "nb1", 0) + i,
                        nb2 = (int)nombre(e, "nb2", 0),
                        cb = cb,
                        writer = writer,
                        reperes = _reperes,
                        resources = resources
                    };
                    if (e.Name == "texte")
                    {
                        f.putText(string.Format(CultureInfo.InvariantCulture, e.Value, f.nb1), BaseColor.Black, false);
                    }
                    else
                    {
                        remplir(f, context, logger);
                    }
                }
            }
        }

        private void remplir(PDFEngineField f, T context, PDFLogger logger)
        {
            string[] parties = f.path.Split('.');
            for (int n = 1; n <= parties.Length; n++)
            {
                Func<string, PDFEngineField, T, bool> handler;
                if (_onField.TryGetValue(string.Join(".", parties, 0, n), out handler) && handler(f.path, f, context))
                {
                    return;
                }
            }
            if (logger != null)
            {
                logger.log(f.path, "champ non traité");
            }
        }

        private static float nombre(XElement e, string attribut, float defaut)
        {
            XAttribute a = e.Attribute(attribut);
            return a == null ? defaut : float.Parse(a.Value, CultureInfo.InvariantCulture);
        }
    }
}
