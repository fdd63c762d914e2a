using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Basket2.Biblio
{
    public static class Utils
    {
        /// <summary>
        /// Retire les accents : "Équipe" donne "Equipe".
        /// </summary>
        public static string RemoveDiacritics(this string texte)
        {
            if (texte == null)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder();
            foreach (char c in texte.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(c);
                }
            }
            return sb.ToString().Normalize(NormalizationForm.FormC);
        }

        /// <summary>
        /// Texte lu dans un fichier XML : chaque ligne est débarrassée de son indentation et les
        /// lignes vides sont retirées.
        /// </summary>
        public static string cleanString(this string texte)
        {
            return string.Join("\n", getLines(texte));
        }

        /// <summary>
        /// Lignes non vides du texte, sans espaces autour.
        /// </summary>
        public static string[] getLines(string texte)
        {
            if (texte == null)
            {
                return new string[0];
            }
            return texte.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        }

        /// <summary>
        /// Les caractères interdits dans un nom de fichier ou de dossier sont remplacés par '_'.
        /// </summary>
        public static string CleanPath(string nom)
        {
            char[] interdits = Path.GetInvalidFileNameChars().Concat(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }).ToArray();
            return new string(nom.Select(c => interdits.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>
        /// Comme CleanPath, pour un nom de fichier envoyé au serveur : sans accents ni espaces.
        /// </summary>
        public static string CleanPath2(string nom)
        {
            return CleanPath(nom.RemoveDiacritics()).Replace(' ', '_');
        }

        /// <summary>
        /// Les longueur premiers caractères du texte.
        /// </summary>
        public static string MaxLength(string texte, int longueur)
        {
            if (texte == null || texte.Length <= longueur)
            {
                return texte;
            }
            return texte.Substring(0, longueur);
        }
    }
}
