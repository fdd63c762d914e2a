/*
 * Builds a Simple MAPI message from a subject, a body and two string lists that the caller fills,
 * then hands it to MAPISendMail. Recipients and Files must be filled before ShowDialog. That call
 * turns each entry into a native descriptor and has allouer pack them into one unmanaged array per
 * kind. liberer then releases those arrays whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Basket2.Biblio
{
    /// <summary>
    /// Message préparé dans le client de messagerie de l'utilisateur (Simple MAPI, MAPISendMail
    /// avec sa fenêtre de rédaction) : l'utilisateur l'envoie lui-même. Sans client MAPI sur la
    /// machine, ShowDialog lève une exception.
    /// </summary>
    class MapiMailMessage
    {
        /// <summary>
        /// Values of the Simple MAPI interface: logon prompt allowed, compose window shown, primary
        /// recipient class, and the code returned when the user cancels.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;
        private const int MAPI_TO = 1;
        private const int MAPI_USER_ABORT = 1;

        /// <summary>
        /// Sequential ANSI layout makes the field order match the native MapiMessage structure;
        /// being a class, it reaches MAPISendMail as a pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            /// <summary>
            /// No entry identifier is given, so only name and address describe the recipient.
            /// </summary>
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            /// <summary>
            /// ShowDialog sets this to -1 so the attachment is not placed inside the body text.
            /// </summary>
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        private readonly string _sujet;
        private readonly string _corps;

        public List<string> Recipients { get; private set; }
        public List<string> Files { get; private set; }

        public MapiMailMessage(string sujet, string corps)
        {
            _sujet = sujet;
            _corps = corps;
            Recipients = new List<string>();
            Files = new List<string>();
        }

        /// <summary>
        /// Ouvre la fenêtre de rédaction du client de messagerie avec les destinataires et les
        /// pièces jointes. L'abandon par l'utilisateur n'est pas une erreur.
        /// </summary>
        public void ShowDialog()
        {
            // Items are boxed to object so one allouer serves both descriptor types; the SMTP:
            // prefix gives the address type.
            List<object> destinataires = Recipients.ConvertAll(a => (object)new MapiRecipDesc { recipClass = MAPI_TO, name = a, address = "SMTP:" + a });
            List<object> fichiers = Files.ConvertAll(f => (object)new MapiFileDesc { position = -1, path = f, name = System.IO.Path.GetFileName(f) });
            MapiMessage message = new MapiMessage
            {
                subject = _sujet,
                noteText = _corps,
                recipCount = destinataires.Count,
                recips = allouer(destinataires, typeof(MapiRecipDesc)),
                fileCount = fichiers.Count,
                files = allouer(fichiers, typeof(MapiFileDesc))
            };
            try
            {
                // A null session makes MAPISendMail open its own, prompting if needed because of
                // MAPI_LOGON_UI; the compose window gets no parent window.
                int res = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_DIALOG | MAPI_LOGON_UI, 0);
                if (res != 0 && res != MAPI_USER_ABORT)
                {
                    throw new InvalidOperationException("MAPISendMail : erreur " + res);
                }
            }
            finally
            {
                liberer(message.recips, destinataires.Count, typeof(MapiRecipDesc));
                liberer(message.files, fichiers.Count, typeof(MapiFileDesc));
            }
        }

        /// <summary>
        /// Writes element i at i times the native size: three recipients of size s fill 3s bytes at
        /// offsets 0, s and 2s. An empty list yields a null pointer, so MAPI receives none.
        /// </summary>
        private static IntPtr allouer(List<object> elements, Type type)
        {
            if (elements.Count == 0)
            {
                return IntPtr.Zero;
            }
            int taille = Marshal.SizeOf(type);
            IntPtr tableau = Marshal.AllocHGlobal(taille * elements.Count);
            for (int i = 0; i < elements.Count; i++)
            {
                Marshal.StructureToPtr(elements[i], IntPtr.Add(tableau, i * taille), false);
            }
            return tableau;
        }

        private static void liberer(IntPtr tableau, int nombre, Type type)
        {
            if (tableau == IntPtr.Zero)
            {
                return;
            }
            int taille = Marshal.SizeOf(type);
            for (int i = 0; i < nombre; i++)
            {
                // Frees the unmanaged strings that StructureToPtr made for each element before the
                // block itself is freed.
                Marshal.DestroyStructure(IntPtr.Add(tableau, i * taille), type);
            }
            Marshal.FreeHGlobal(tableau);
        }
    }
}
