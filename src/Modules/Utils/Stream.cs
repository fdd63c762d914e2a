/*
 * Copies the whole content of one stream into another through a 1 KB buffer.
 */
using System.IO;
namespace Basket2.Modules.Utils
{
    public static class Stream
    {
        public static void copy(System.IO.Stream input, System.IO.Stream output)
        {
            int bufferSize = 1024;
            byte[] buffer = new byte[bufferSize];
            int read = 0;
            // Copies exactly input.Length bytes counted from where reading starts, so input must
            // be seekable and positioned at its start; for example, 2500 bytes are copied as 1024,
            // 1024 and 452.
            while (read < input.Length)
            {
                int nb = input.Read(buffer, 0, (int)(input.Length - read > bufferSize ? bufferSize : input.Length - read));
                read += nb;
                output.Write(buffer, 0, nb);
            }
        }
    }
}
