/*
 * Maps the application's TypeSurclassement and the import model's Surclassement to the same
 * one-letter codes D, N and R, so both display alike.
 */
using System;

namespace Basket2.Model.Licencies
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Retourne la lettre de l'enum
        /// </summary>
        public static string ToLetter(this TypeSurclassement surclassement)
        {
            switch (surclassement)
            {
                // None maps to an empty string; any value not listed throws
                // InvalidOperationException.
                case TypeSurclassement.None:
                    return "";
                case TypeSurclassement.D:
                    return "D";
                case TypeSurclassement.N:
                    return "N";
                case TypeSurclassement.R:
                    return "R";
                default:
                    throw new InvalidOperationException();
            }
        }
        /// <summary>
        /// Retourne la lettre de l'enum
        /// </summary>
        public static string ToLetter(this Import.Model.Surclassement surclassement)
        {
            // This enum has no None case here, so any value other than the three listed throws.
            switch (surclassement)
            {
                case Import.Model.Surclassement.Departemental:
                    return "D";
                case Import.Model.Surclassement.National:
                    return "N";
                case Import.Model.Surclassement.Regional:
                    return "R";
                default:
                    throw new InvalidOperationException();
            }
        }
    }
}
