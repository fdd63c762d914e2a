/*
 * Computes the single check character of the ISO 7064 hybrid MOD 37,36 scheme over an upper-cased
 * string.
 */
using System.Text;
using System;

namespace Basket2.Modules.Security
{
    public static class Checksum
    {
        static readonly char[] characters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();

        public static char iso7064mod3637(string str)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(str.ToUpperInvariant());

            int m = 36;
            for (int i = 0; i < bytes.Length; i++)
            {
                // Digits map to 0–9 and letters to 10–35; anything else, including non-ASCII
                // characters encoded as '?', maps to 0.
                int j = (bytes[i] >= '0' && bytes[i] <= '9') ? bytes[i] - '0' :
                       ((bytes[i] >= 'A' && bytes[i] <= 'Z') ? bytes[i] - 'A' + 10 :
                                                               0);
                int u = (m % 37) + j;
                int v = u % 36 == 0 ? 36 : u % 36;
                m = v * 2;
            }

            // The check index is (37 − m mod 37) mod 36. For example, "A" gives m = 20 and index
            // 17, which is 'H'; an empty string keeps m = 36 and gives '1'.
            return characters[(36 - (m % 37) + 1) % 36];
        }
    }
}
