/*
 * Records the ordered list of action strings logged for each path key, and names two iTextSharp
 * colors as text.
 */
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text;

namespace Basket2.Modules.PDF.Generator
{
    public class PDFLogger
    {
        private Dictionary<string, LinkedList<string>> actions;

        public PDFLogger()
        {
            this.actions = new Dictionary<string, LinkedList<string>>();
        }

        /// <summary>
        /// Creates the list for a path on first use, so actions keep the order in which they were
        /// logged.
        /// </summary>
        public void log(string path, string action)
        {
            if (!this.actions.ContainsKey(path))
            {
                this.actions.Add(path, new LinkedList<string>());
            }
            this.actions[path].AddLast(action);
        }

        /// <summary>
        /// Returns a copy of the logged actions; a path that was never logged makes the dictionary
        /// indexer throw KeyNotFoundException.
        /// </summary>
        public string[] get(string path)
        {
            return this.actions[path].ToArray<string>();
        }

        /// <summary>
        /// Any color other than BaseColor.Black and BaseColor.Red, as compared with ==, yields UNK.
        /// </summary>
        internal static string ToString(BaseColor color)
        {
            if (color == BaseColor.Black)
            {
                return "BLACK";
            }
            else if (color == BaseColor.Red)
            {
                return "RED";
            }
            else
            {
                return "UNK";
            }
        }
    }
}
