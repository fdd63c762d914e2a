/*
 * Drives a scoreboard console over a serial port: it finds and opens the port, frames outgoing
 * commands and parses incoming frames into typed events. autoconnect walks the port list through
 * ecoute_port, which opens each port with connect and waits for onReceive to set msg_received
 * after a frame with a matching LRC. onReceive runs as the port's DataReceived handler and keeps
 * its parser state in fields between calls, so a frame split across several reads still decodes.
 * Command methods build ASCII payloads, mostly with encode_nombre, and hand them to send, which
 * appends ETX and the checksum. Main and the Test methods are console drivers for manual checks.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Collections.Generic;

namespace Basket2.Biblio
{
    public class Pupitre
    {
        #region Events

        /// <summary>
        /// The decoded-message events are raised from onReceive on the serial port's receiving
        /// thread after a frame passes the LRC check; handlers run inside the receive loop, so a
        /// slow handler delays parsing of the bytes that follow.
        /// </summary>
        public event EventHandler<Msg18EventArgs> OnMsg18;
        public event EventHandler<MsgScoresEventArgs> OnScores;
        public event EventHandler<MsgFautesEventArgs> OnFautes;
        public event EventHandler<MsgChronoPossessionEventArgs> OnChronoPossession;
        public event EventHandler<MsgNomLocauxEventArgs> OnNomLocaux;
        public event EventHandler<MsgNomVisiteursEventArgs> OnNomVisiteurs;
        public event EventHandler LiaisonPupitreChanged;

        /// <summary>
        /// Liaison avec le pupitre est ok
        /// </summary>
        public bool CnxPupitreEtablie
        {
            get
            {
                return _cnxPupitreEtablie;
            }
            set
            {
                // Only a real change raises LiaisonPupitreChanged, so repeated assignments of the
                // same value notify nobody.
                if (value != _cnxPupitreEtablie)
                {
                    _cnxPupitreEtablie = value;

                    // déclenchement de l'événement
                    if (LiaisonPupitreChanged != null)
                        LiaisonPupitreChanged(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        /// <summary>
        /// Payload bytes of the frame being parsed: cleared at the address byte, filled in the MSG
        /// state and read by decode_nombre once the frame is complete.
        /// </summary>
        private List<byte> buffer = new List<byte>();
        /// <summary>
        /// One port object is reused by every connect call, and its settings are rewritten before
        /// each Open.
        /// </summary>
        private SerialPort serial_port = new SerialPort();

        /// <summary>
        /// Values are ASCII digits: LOCAUX is '1' and VISITEURS follows as '2', so (byte)equipe
        /// puts the digit straight into a payload.
        /// </summary>
        public enum equipe_e
        {
            LOCAUX = '1',
            VISITEURS
        };

        /// <summary>
        /// Each value is the ASCII character that klaxon copies into the third payload byte.
        /// </summary>
        public enum klaxon_e
        {
            MUTE = '0',
            ACTIF = '1',
            COURT = 'C',
            LONG = 'L'
        };

        /// <summary>
        /// Parser states in the order bytes arrive in a frame: SOH, address, STX, control byte, two
        /// id digits, payload, ETX, then the LRC byte.
        /// </summary>
        private enum state_e {
            SOH = 0,
            ADDR,
            STX,
            CTRL,
            ID1,
            ID2,
            MSG,
            ETX,
            lrc_recv
        }

        /// <summary>
        /// Survives between DataReceived calls and starts at SOH, the enum's zero value.
        /// </summary>
        private state_e state;
        /// <summary>
        /// Message id built from two ASCII digits, e.g. '1','8' gives 1*10 + 8 = 18.
        /// </summary>
        private int msgid;
        /// <summary>
        /// Payload bytes still expected, set from the id in the ID2 state.
        /// </summary>
        private int to_read;
        /// <summary>
        /// Running XOR of every byte from the address through ETX, compared with the frame's last
        /// byte.
        /// </summary>
        private byte lrc_recv;

        private bool _cnxPupitreEtablie;

        /// <summary>
        /// Verbosity for onReceive logs: above 0 logs ids and decoded values, above 1 the LRC
        /// comparison, above 2 ignored ids.
        /// </summary>
        public int debug;
        /// <summary>
        /// Set by the receiving thread on any frame with a matching LRC and polled by ecoute_port
        /// and Main; only autoconnect clears it.
        /// </summary>
        public bool msg_received = false;

        // Informations sur l'état du jeu
        private Msg18EventArgs _msg18; 

        /// <summary>
        /// A single Msg18EventArgs is kept and updated in place by messages 18 and 36, so handlers
        /// receive the same object every time and later frames change it.
        /// </summary>
        public Pupitre()
        {
            _msg18 = new Msg18EventArgs();
        }

        /// <summary>
        /// Closes the port when the object is finalized.
        /// </summary>
        ~Pupitre()
        {
            this.serial_port.Close();
        }

        /// <summary>
        /// Connexion à un port spécifique
        /// </summary>
        /// <param name="port"></param>
        public bool connect(string port)
        {
            // Si le port était déjà ouvert, refermer
            if (this.serial_port.IsOpen)
                this.serial_port.Close();

            // Fixed link settings: 9600 baud, 8 data bits, no parity, one stop bit, no handshake.
            this.serial_port.PortName = port;
            this.serial_port.BaudRate = 9600;
            this.serial_port.Parity = Parity.None;
            this.serial_port.DataBits = 8;
            this.serial_port.StopBits = StopBits.One;
            this.serial_port.Handshake = Handshake.None;

            // onReceive is attached before Open, so bytes arriving right after the port opens are
            // parsed.
            serial_port.DataReceived += new SerialDataReceivedEventHandler(onReceive);
            // Only access and I/O failures become false; any other exception from Open reaches the
            // caller.
            try
            {
                this.serial_port.Open();
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
            catch (System.IO.IOException)
            {
                Console.WriteLine("L'état du port n'est pas valide.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Deconnexion du port actuel
        /// </summary>
        public void deconnect()
        {
            // Also clears CnxPupitreEtablie, which raises LiaisonPupitreChanged if the link had
            // been confirmed.
            if (this.serial_port.IsOpen)
                this.serial_port.Close();

            CnxPupitreEtablie = false;
        }

        /// <summary>
        /// Connexion automatique.
        /// </summary>
        /// <returns>true si réussite</returns>
        public bool autoconnect()
        {
            // Without a preferred port every port gets the quick pass and then the long pass.
            return autoconnect(null);
        }

        /// <summary>
        /// Connexion automatique avec priorité d'un port.
        /// 
        /// Fonctionne ainsi :
        ///   - Le port spécifié est testé pendant 12 secondes
        ///   - Les autres sont testés pendant 1,2 secondes, puis pendant 12 secondes
        ///   - Le premier confirmant la connexion est utilisé
        /// </summary>
        /// <param name="portPrioritaire">La propriété PortName spécifiée</param>
        /// <returns>true si la connexion a réussi</returns>
        public bool autoconnect(string portPrioritaire)
        {
            // Cleared once here; each listening step below relies on onReceive setting it again
            // while a port is open.
            msg_received = false;

            // Si on n'a pas renseigné de port prioritaire
            if (string.IsNullOrEmpty(portPrioritaire))
            {
                // Worst case with no console answering: each port is heard for 1.2 s and later for
                // 12 s, so three ports take 3 × 13.2 = 39.6 s plus open time.
                string[] ports = Pupitre.get_port_list();

                // On teste rapidement tous les ports (jusqu'à 6 * 0,2 = 1,2 secondes)
                foreach (string port in ports)
                {
                    if (ecoute_port(port, 6))
                    {
                        // Assigning true raises LiaisonPupitreChanged and the assigned value is
                        // returned; the answering port stays open.
                        return CnxPupitreEtablie = true;     // on a déjà gagné !
                    }
                }

                // Si le message n'a pas encore été reçu, on recommence l'écoute mais cette fois plus attentivement (jusqu'à 60 * 0,2 = 12 secondes)
                foreach (string port in ports)
                {
                    if (ecoute_port(port, 60))
                    {
                        return CnxPupitreEtablie = true;
                    }
                }

            }
            // Si on a renseigné un port prioritaire
            else
            {
                // Testé 60 fois (soit 60 * 0,2 = 12 secondes)
                if (ecoute_port(portPrioritaire, 60))
                {
                    return CnxPupitreEtablie = true;
                }


                // The list is read only after the preferred port stayed silent, and the preferred
                // name is skipped in both passes below.
                string[] ports = Pupitre.get_port_list();

                // On teste rapidement tous les autres ports (jusqu'à 6 * 0,2 = 1,2 secondes)
                foreach (string port in ports)
                {
                    if (port != portPrioritaire)
                    {
                        if (ecoute_port(port, 6))
                        {
                            return CnxPupitreEtablie = true;     // on a déjà gagné !
                        }
                    }
                }

                // Si le message n'a pas encore été reçu, on recommence l'écoute mais cette fois plus attentivement (jusqu'à 60 * 0,2 = 12 secondes)
                foreach (string port in ports)
                {
                    if (port != portPrioritaire)
                    {
                        if (ecoute_port(port, 60))
                        {
                            return CnxPupitreEtablie = true;
                        }
                    }
                }

            }
            // No port is left open here, because connect closes the previous one before opening
            // and ecoute_port closes each silent port.
            return false;        //Sinon pas d'auto connexion. 
        }

        /// <summary>
        /// Ecoute sur un port donné.
        /// S'il reçoit un message correct, la connexion est considérée établie avec la dernière connexion.
        /// 
        /// Marche à suivre :
        /// 
        /// - lancer l'auto connect
        /// - brancher le pupitre
        /// - le pupitre envoie un message de synchronisation
        /// - possibilitè en simultané de réception de données au port COM1
        /// 
        /// </summary>
        /// <param name="port"></param>
        /// <param name="dureeEcoute">Durée d'écoute en multiples de 200 millisecondes (pendant 10 secondes : 50)</param>
        /// <returns>true si un message avec checksum correct est reçu</returns>
        private bool ecoute_port(string port, int dureeEcoute)
        {
            // If connect fails, false is returned at once without waiting.
            bool connecte = false;

            if (connect(port))
            {
                // Polls msg_received every 200 ms, so dureeEcoute 6 waits up to 1.2 s and 60 up to
                // 12 s, stopping at the first valid frame.
                for (int i = 0; i < dureeEcoute; i++)
                {
                    Console.WriteLine("Indice connexion : "+i);
                    System.Threading.Thread.Sleep(200);
                    if (msg_received)
                    {
                        connecte = true;
                        break;
                    }
                }

                // A silent port is closed through deconnect, which also sets CnxPupitreEtablie to
                // false; an answering port is left open.
                if(!connecte)
                    deconnect();
            }

            return connecte;
        }

        /// <summary>
        /// Retourne true si le programme est connecté au pupitre 
        /// </summary>
        /// <returns></returns>
        public bool is_connected()
        {
            // Reports only that the port is open, not that the console answered; CnxPupitreEtablie
            // carries that.
            return this.serial_port.IsOpen;
        }

        /// <summary>
        /// Retourne le nom du port actuellement utilisé
        /// </summary>
        /// <returns></returns>
        public string PortName
        {
            get
            {
                if (this.is_connected())
                    return this.serial_port.PortName;

                // Empty while the port is closed, even though serial_port still holds its last
                // name.
                return String.Empty;
            }
        }

        /// <summary>
        /// Renvoie la liste des ports disponibles
        /// </summary>
        /// <returns></returns>
        public static string[] get_port_list()
        {
            return SerialPort.GetPortNames();
        }

        /// <summary>
        /// Lit synchroniquement sur le port série
        /// </summary>
        /// <param name="msg">crée et renvoie le tableau avec les données reçues</param>
        /// <param name="length">taille du tableau à ramplir</param>
        private void read_synchronous(byte[] msg, int length)
        {
            // Blocks on ReadByte until length bytes have arrived, filling msg from index 0; msg
            // must hold at least length bytes.
            int i = 0;
            while (length-- != 0)
            {
                msg[i++] = (byte)serial_port.ReadByte();
            }
        }

        /// <summary>
        /// Reads lng ASCII digits from offset as a decimal number, skipping spaces: ' ','7' gives 7
        /// and '1','2' gives 12. Any other byte is still added as its distance from '0', an
        /// all-space field gives 0, and offset + lng must stay within the buffer.
        /// </summary>
        private int decode_nombre(ref List<byte> buffer, int offset, int lng)
        {
            int retval = 0;
            for (int i = offset; i < offset + lng; i++)
            {
                if (buffer[i] != ' ')
                {
                    retval = retval * 10 + buffer[i] - '0';
                }
            }
            return retval;
        }

        /// <summary>
        /// Writes nb right-aligned into lng bytes at offset, leaving unused leading bytes as the
        /// caller's array had them. A longer number keeps only its last lng digits: 123 with lng 2
        /// writes '2','3'; 5 with lng 2 writes '5' at offset+1 only.
        /// </summary>
        private void encode_nombre(int nb, ref byte[] buffer, int offset, int lng)
        {
            string snb = nb.ToString();
            int len = snb.Length;

            if (len > lng)
            {
                for (int i = offset; i < offset + lng; i++)
                {
                    buffer[i] = (byte)snb[len - lng + i - offset];
                }
            }
            else
            {
                for (int i = 0; i < len; i++)
                {
                    buffer[offset + lng - len + i] = (byte)snb[i];
                }
            }
        }
        

        /// <summary>
        /// Minutes go to bytes 2–3 and seconds to 4–5, space padded: chrono_set(5, 30) sends
        /// '0','1',' ','5','3','0'.
        /// </summary>
        public void chrono_set(int minutes, int secondes)
        {
            byte[] buffer = { 0x30 /* '0' */, 0x31 /* '1' */, 0x20, 0x20, 0x20, 0x20 };

            encode_nombre(minutes, ref buffer, 2, 2);
            encode_nombre(secondes, ref buffer, 4, 2);
            send(buffer);
        }

        /// <summary>
        /// Marche/arrêt le chrono
        /// </summary>
        /// <param name="pause"></param>
        public void chrono_pause(bool pause)
        {
            // marche (par défaut)
            byte[] buffer = { 0x30 /* '0' */, 0x32 /* '2' */, 0x31 /* '1' */ };

            // Byte 2 is '1' to run the chrono and '0' to pause it.
            if (pause)
                // pause
                buffer[2] = 0x30 /* '0' */;

            send(buffer);
        }
       

        public void nom_equipe(equipe_e equipe, string nom)
        {
            byte[] msg;
            // 19 bytes: id '0','3', the team digit, then a space-filled name field.
            byte[] buffer = {
                0x30 /* '0' */, 0x33 /* '3' */, (byte)equipe, 0x20,
                0x20, 0x20, 0x20, 0x20, 0x20, 0x20,
                0x20, 0x20, 0x20, 0x20, 0x20, 0x20,
                0x20, 0x20, 0x20
            };
            msg = buffer;

            // The name fills bytes 3 to 17, so at most 15 characters are sent and the rest are
            // dropped; byte 18 always stays a space.
            int i = 3;
            foreach (char c in nom)
            {
                if (i < 18)  // protection buffer overflow
                    msg[i++] = (byte)c;
            }
            
            Console.WriteLine("Envoi nom d'équipe");
            send(msg);
        }
        

        public void scores(int locaux, int visiteurs)
        {
            // Scores use zero-padded three-digit fields at bytes 2–4 and 5–7, so 7 and 102 are
            // sent as '007' and '102'; a score above 999 keeps only its last three digits.
            byte[] buffer = { 
                0x30 /* '0' */, 0x34 /* '4' */,
                0x30 /* '0' */, 0x30 /* '0' */, 0x30 /* '0' */,
                0x30 /* '0' */, 0x30 /* '0' */, 0x30 /* '0' */ 
            };
            encode_nombre(locaux, ref buffer, 2, 3);
            encode_nombre(visiteurs, ref buffer, 5, 3);
            Console.WriteLine("Envoi scores d'équipes");
            send(buffer);
        }
        

        public void nom_joueur(equipe_e equipe, int numero, string nom)
        {
            byte[] msg;
            // 17 bytes: id '0','5', team digit, player number at bytes 3–4, then the name field.
            byte[] buffer = { 
                0x30 /* '0' */, 0x35 /* '5' */, (byte)equipe,
                0x20, 0x20, 0x20, 0x20, 0x20, 0x20,
                0x20, 0x20, 0x20, 0x20, 0x20, 0x20,
                0x20, 0x20
            };
            encode_nombre(numero, ref buffer, 3, 2);
            msg = buffer;

            // The name fills bytes 5 to 15, at most 11 characters; byte 16 stays a space.
            int i = 5;
            foreach (char c in nom)
            {
                if (i < 16)  // protection buffer overflow
                    msg[i++] = (byte)c;
            }

            send(msg);
        }
       

        public void fautes(equipe_e equipe, int n_joueur, int f_equipe, int f_joueur)
        {
            byte[] msg;
            // Player number at bytes 3–4, then one digit each for team and player fouls, so a team
            // foul count of 12 is sent as '2'.
            byte[] buffer = { 
                0x30 /* '0' */, 0x36 /* '6' */, (byte)equipe,
                0x20, 0x20, 0x20, 0x20 };
            // msg and buffer name one array, so encoding through msg fills the array that is sent.
            msg = buffer;
            encode_nombre(n_joueur, ref msg, 3, 2);
            encode_nombre(f_equipe, ref msg, 5, 1);
            encode_nombre(f_joueur, ref msg, 6, 1);
            
            Console.WriteLine("Envoi fautes d'équipes & joueur");
            send(msg);
        }
        

        public void points_joueur(equipe_e equipe, int n_joueur, int points_marques)
        {
            byte[] msg;
            // Player number at bytes 3–4 and points at 5–6, space padded; buffer and msg are the
            // same array.
            byte[] buffer = { 
                0x30 /* '0' */, 0x37 /* '7' */, (byte)equipe,
                0x20, 0x20, 0x20, 0x20 };
            msg = buffer;
            encode_nombre(n_joueur, ref buffer, 3, 2);
            encode_nombre(points_marques, ref buffer, 5, 2);

            Console.WriteLine("Envoi points joueur");
            send(msg);
        }
        

        public void temps_morts(int tm_locaux, int tm_visiteurs, int decompte_tm, bool actif, equipe_e equipe)
        {
            byte[] msg;
            // Layout: id '0','8', local and visitor timeouts as one digit each at bytes 2 and 3,
            // countdown at 4–5, active flag at 6 ('0' unless actif), team digit at 7.
            byte[] buffer = { 
                0x30 /* '0' */, 0x38 /* '8' */,
                0x20, 0x20, 0x20, 0x20, 0x30 /* '0' */, (byte)equipe
            };
            msg = buffer;
            encode_nombre(tm_locaux, ref msg, 2, 1);
            encode_nombre(tm_visiteurs, ref msg, 3, 1);
            encode_nombre(decompte_tm, ref msg, 4, 2);
            if (actif)
                msg[6] = 0x31; /* '1' */

            Console.WriteLine("Envoi temps mort");
            send(msg);
        }
        
        public void klaxon(klaxon_e klaxon)
        {
            byte[] buffer = { 
                0x30 /* '0' */, 0x39 /* '9' */, (byte)klaxon 
            };
            send(buffer);
        }
        
        
        /// <summary>
        /// Each byte advances the state machine. A frame is SOH (1), an address byte, STX (2), a
        /// control byte, two id digits, a fixed-length payload, ETX (3) and an LRC. A wrong STX or
        /// ETX, or an unknown id, drops back to SOH and waits for the next byte equal to 1.
        /// </summary>
        private void onReceive(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort sp = (SerialPort)sender;
            ASCIIEncoding enc;

            // Drains everything buffered now; a partial frame is finished on a later call because
            // state, buffer, to_read and lrc_recv are fields.
            while (sp.BytesToRead != 0)
            {
                byte b = (byte)sp.ReadByte();
                switch (state)
                {
                    case state_e.SOH:
                        if (b == 1)
                        {
                            // SOH
                            state = state_e.ADDR;
                        }
                        break;
                    // Any byte is accepted as the address; it seeds the LRC and starts a new frame
                    // by clearing the id and payload.
                    case state_e.ADDR:
                        lrc_recv = b;
                        msgid = 0;
                        buffer.Clear();
                        state = state_e.STX;
                        break;
                    case state_e.STX:
                        lrc_recv ^= b;
                        state = (b == 2) ? state_e.CTRL : state_e.SOH;  // STX
                        break;
                    case state_e.CTRL:
                        lrc_recv ^= b;
                        state = state_e.ID1;
                        break;
                    case state_e.ID1:
                        lrc_recv ^= b;
                        msgid += (b - '0') * 10;
                        state = state_e.ID2;
                        break;
                    case state_e.ID2:
                        lrc_recv ^= b;
                        state = state_e.MSG;
                        msgid += (b - '0');
                        // Payload length per id; any other id returns to SOH, so the rest of that
                        // frame is ignored.
                        switch (msgid){
                            case 18:
                                to_read = 12;
                                break;
                            case 30:
                                to_read = 7;
                                break;
                            case 31:
                                to_read = 9;
                                break;
                            case 36:
                            case 50:
                                to_read = 3;
                                break;
                            case 98:
                            case 99:
                                to_read = 16;
                                break;
                            default:
                                state = state_e.SOH;
                                if (debug > 2)
                                    Console.WriteLine("Message " + msgid + "ignoré");
                                break;
                        }
                        break;
                    case state_e.MSG:
                        lrc_recv ^= b;
                        to_read--;
                        buffer.Add(b);
                        if (to_read == 0)
                        {
                            state = state_e.ETX;
                        }
                        break;
                    case state_e.ETX:
                        lrc_recv ^= b;
                        state = (b == 3) ? state_e.lrc_recv : state_e.SOH;  // ETX
                        break;
                    case state_e.lrc_recv:
                        state = state_e.SOH;
                        // The computed LRC is kept to 7 bits and raised by 32 when below 32, the
                        // same rule send applies, before it is compared with the received byte.
                        lrc_recv &= 0x7f;
                        if (lrc_recv < 32)
                            lrc_recv += 32;
                        if (debug > 1){
                            Console.Write("  LRC calculé = ");
                            Console.Write(lrc_recv.ToString("x"));
                            Console.Write("  LRC reçu = ");
                            Console.Write(b.ToString("x"));
                            Console.Write("  Message valide : ");
                            Console.WriteLine(lrc_recv == b);
                        }
                        if (debug > 0){
                            Console.Write("Message ");
                            Console.WriteLine(msgid);
                        }
                        // Only a matching LRC sets msg_received and decodes the payload; a
                        // mismatch drops the frame, logged only when debug is on.
                        if (lrc_recv == b)
                        {
                            enc = new ASCIIEncoding();
                            // si on a le bon checksum :
                            msg_received = true;
                            switch (msgid)
                            {
                                case 18:
                                    // Byte 4 'D' marks the sub-minute format, seconds at bytes 2–3
                                    // and tenths at 5, e.g. '4','5','D','3' gives 0:45.3;
                                    // otherwise bytes 2–5 are minutes and seconds, e.g.
                                    // '1','0','0','0' gives 10:00.
                                    if (buffer[4] == 0x44 /* 'D' */)
                                    {
                                        _msg18.Minutes = 0;
                                        _msg18.Secondes = decode_nombre(ref buffer, 2, 2);
                                        _msg18.DixiemeSecondes = decode_nombre(ref buffer, 5, 1);
                                    }
                                    else
                                    {
                                        _msg18.Minutes = decode_nombre(ref buffer, 2, 2);
                                        _msg18.Secondes = decode_nombre(ref buffer, 4, 2);
                                        _msg18.DixiemeSecondes = 0;
                                    }
                                    // Bit 0x02 of the first byte clear means the chrono is
                                    // running; bit 0x40 set means a new match.
                                    _msg18.EtatChronoON = ((buffer[0] & 0x02) == 0);
                                    _msg18.EtatNouveauMatch  = ((buffer[0] & 0x40) != 0);
                                    _msg18.NbTpsMortEquipeA = decode_nombre(ref buffer, 6, 1);
                                    _msg18.NbTpsMortEquipeB = decode_nombre(ref buffer, 7, 1);
                                    // Byte 10 'E' marks overtime with the period digit at byte 11;
                                    // otherwise byte 10 holds the period digit. NumPeriode is set
                                    // after Minutes and Secondes because its setter copies them
                                    // into DureePeriode when the period changes.
                                    _msg18.IsProlongation = (buffer[10] == 'E');
                                    if (_msg18.IsProlongation)
                                        _msg18.NumPeriode = decode_nombre(ref buffer, 11, 1);
                                    else
                                        _msg18.NumPeriode = decode_nombre(ref buffer, 10, 1);
                                    
                                    if (debug > 0){
                                        String msgStatut = String.Format("Etat : {0} -> {1}:{2:D2} [{3}]",
                                            _msg18.EtatChronoON ? "ON" : "OFF",
                                            _msg18.Minutes, 
                                            _msg18.Secondes,
                                            _msg18.NumPeriode
                                            );
                                        Console.WriteLine(msgStatut);
                                        Console.WriteLine("TM LOCAUX : " + _msg18.NbTpsMortEquipeA + " | TM VISITEURS : " + _msg18.NbTpsMortEquipeB);
                                    }

                                    // déclenchement de l'événement
                                    if (OnMsg18 != null)
                                        OnMsg18(this, _msg18);
                                    break;
                                case 30:
                                    // Two three-digit scores at payload bytes 1–3 and 4–6.
                                    MsgScoresEventArgs scoreargs = new MsgScoresEventArgs(
                                        decode_nombre(ref buffer, 1, 3),
                                        decode_nombre(ref buffer, 4, 3)
                                    );
                                    // déclenchement de l'événement
                                    if (OnScores != null)
                                        OnScores(this, scoreargs);

                                    if (debug > 0)
                                    {
                                        Console.WriteLine("Score locaux : " + scoreargs.locaux);
                                        Console.WriteLine("Score visiteurs : " + scoreargs.visiteurs);
                                    }
                                    break;
                                case 31:
                                    // Single-digit team fouls at payload bytes 2 and 4.
                                    MsgFautesEventArgs faultargs = new MsgFautesEventArgs(
                                        decode_nombre(ref buffer, 2, 1),
                                        decode_nombre(ref buffer, 4, 1)
                                    );
                                    if (OnFautes != null)
                                        OnFautes(this, faultargs);

                                    if (debug > 0)
                                    {
                                        Console.WriteLine("Fautes locaux : " + faultargs.locaux);
                                        Console.WriteLine("Fautes visiteurs : " + faultargs.visiteurs);
                                    }
                                    break;
                                case 36:
                                    // min receives the two-digit seconds and sec the tenths digit,
                                    // as the log line reads.
                                    int min = decode_nombre(ref buffer, 0, 2);
                                    int sec = decode_nombre(ref buffer, 2, 1);
                                    if (debug > 0)
                                    {
                                        Console.WriteLine("Temps restant : " + min + " secondes et " + sec + " dixièmes");
                                    }

                                    // Only a nonzero tenths digit sets the shared state to 0
                                    // minutes with those seconds and raises OnMsg18 again;
                                    // DixiemeSecondes is left unchanged.
                                    if (sec != 0)
                                    {
                                        _msg18.Minutes = 0;
                                        _msg18.Secondes = min;
                                        if (OnMsg18 != null)
                                            OnMsg18(this, _msg18);
                                    }
                                    break;
                                case 50:
                                    // Bit 0x08 of the first byte clear means active; seconds
                                    // remaining are two digits at bytes 1–2.
                                    MsgChronoPossessionEventArgs pargs = new MsgChronoPossessionEventArgs(
                                        (buffer[0] & 0x08) == 0,
                                        decode_nombre(ref buffer, 1, 2));

                                    if (OnChronoPossession != null)
                                        OnChronoPossession(this, pargs);

                                    if (debug > 0)
                                    {
                                        Console.WriteLine("Possession : " + pargs.secondes + " secondes restantes");
                                        Console.WriteLine("Affiché : " + pargs.actif);
                                    }
                                    break;
                                case 98:
                                    // All 16 payload bytes are decoded as ASCII and trimmed of
                                    // padding spaces.
                                    MsgNomLocauxEventArgs lnameargs = new MsgNomLocauxEventArgs(
                                        enc.GetString(buffer.ToArray()).Trim()
                                    );
                                    if (OnNomLocaux != null)
                                        OnNomLocaux(this, lnameargs);

                                    if (debug > 0)
                                    {
                                        Console.Write("Locaux : ");
                                        Console.WriteLine(lnameargs.nom);
                                    }
                                    break;
                                case 99:
                                    MsgNomVisiteursEventArgs vnameargs = new MsgNomVisiteursEventArgs(
                                        enc.GetString(buffer.ToArray()).Trim()
                                    );
                                    if (OnNomVisiteurs != null)
                                        OnNomVisiteurs(this, vnameargs);

                                    if (debug > 0)
                                    {
                                        Console.Write("Visiteurs : ");
                                        Console.WriteLine(vnameargs.nom);
                                    }
                                    break;
                                default:
                                    state = state_e.SOH;
                                    break;
                            }
                        }
                        else
                        {
                            if (debug > 0)
                                Console.WriteLine("Mauvais LRC");
                        }
                        if (debug > 0)
                            Console.WriteLine("---");
                        lrc_recv = 0;
                        break;
                }
                
            }
        }

        /// <summary>
        /// Envoi un message sur le port série
        /// </summary>
        /// <param name="msg_utile"></param>
        private void send(byte[] msg_utile)
        {
            // Does nothing while the port is closed, so commands issued before connect are
            // dropped.
            if (!this.is_connected())
                return;

            // Waits for earlier output to leave the port's buffer, polling every 10 ms, then waits
            // 50 ms more before writing the next message.
            while (serial_port.BytesToWrite > 0)
            {
                System.Threading.Thread.Sleep(10);
            }

            System.Threading.Thread.Sleep(50);
            byte[] msg;
            // Premier caractere est NULL (bidouille USB <-> Série)
            serial_port.Write("");
            // Second caractere est SOH
            serial_port.Write(msg_utile, 0, msg_utile.Length);
            // XORs a 0x28 seed with each payload byte and ETX, keeps 7 bits and adds 32 if below
            // 32; for chrono_pause(true), 0x28^0x30^0x32^0x30^0x03 = 0x19, raised to 0x39.
            byte checksum = 0x28;
            foreach(byte b in msg_utile)
                checksum ^= b;
            checksum ^= 0x3;
            checksum &= 0x7f;
            if (checksum < 32)
                checksum += 32;
            // ETX and the checksum close the frame after the payload.
            msg = new byte[2] { 0x3, checksum };
            serial_port.Write(msg, 0, 2);

            Console.WriteLine("Message sent!");            
        }
        
        #region Test

        /// <summary>
        /// Test de loopback (TX<->RX)
        /// </summary>
        public void test_loopback()
        {
            // Sends six fixed payloads through send, so nothing goes out unless this instance's
            // port is open.
            byte[] buf1 = { 0x31, 0x38, 0x43, 0x12, 0x31, 0x36, 0x35, 0x34, 0x31, 0x33, 0x53, 0xfe, 0x32, 0x47 };
            send(buf1);
            byte[] buf2 = { 0x33, 0x30, 0x42, 0x20, 0x35, 0x20, 0x31, 0x32, 0x20 };
            send(buf2);
            byte[] buf3 = { 0x33, 0x31, 0x42, 0x8, 0x33, 0x35, 0x31, 0x31, 0x32, 0x20, 0x12 };
            send(buf3);
            byte[] buf4 = { 0x35, 0x30, 0x42, 0x31, 0x32 };
            send(buf4);
            byte[] buf5 = { 0x39, 0x38, 0x52, 0x65, 0x6e, 0x6e, 0x65, 0x73, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20 };
            send(buf5);
            byte[] buf6 = { 0x39, 0x39, 0x52, 0x65, 0x6e, 0x6e, 0x65, 0x73, 0x32, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20, 0x20 };
            send(buf6);
        }

        /// <summary>
        /// Only raises debug to 3; decoding goes on in onReceive while Main waits for the final
        /// key.
        /// </summary>
        public static void TestReception(ref Pupitre pupitre)
        {
            Console.WriteLine("----- Test Pupitre : Réception -----");

            pupitre.debug = 3;

            Console.WriteLine("----- Continue la réception jusqu'à la fermeture du programme -----");
        }
        public static void TestEmission(ref Pupitre pupitre)
        {
            Console.WriteLine("----- Test Pupitre : Émission -----");
            

            int nb_tm_locaux = 0;
            int nb_tm_visiteurs = 0;
            int decompte_tm = 0;

            // Loops forever; int.Parse throws FormatException on non-numeric input, which ends the
            // test. Any choice other than 1 selects inactive or VISITEURS.
            while (true)
            {
                Console.Write("Nb TM LOCAUX : ");
                nb_tm_locaux = int.Parse(Console.ReadLine());
                Console.Write("Nb TM VISITEURS : ");
                nb_tm_visiteurs = int.Parse(Console.ReadLine());
                Console.Write("Durée TM : ");
                decompte_tm = int.Parse(Console.ReadLine());
                Console.Write("Décompte du Chrono TM\n   1. ACTIF\n   2. INACTIF\nChoix ? ");
                bool chrono = int.Parse(Console.ReadLine()) == 1 ? true : false;
                Console.Write("Choix de l'équipe concernée\n   1. LOCAUX\n   2. VISITEURS\nChoix ? ");
                equipe_e equipe = (int.Parse(Console.ReadLine()) == 1) ? equipe_e.LOCAUX : equipe_e.VISITEURS;
                
                pupitre.temps_morts(nb_tm_locaux, nb_tm_visiteurs, decompte_tm, chrono, equipe);
            }
        }
        public static void TestLoopback(ref Pupitre pupitre)
        {
            Console.WriteLine("----- Test Pupitre : Loopback -----");
            // choix émetteur
            Pupitre loopback = new Pupitre();
            bool connexion_valide = false;
            string[] ports = Pupitre.get_port_list();
            while (!connexion_valide)
            {
                try
                {
                    Console.Write("Quel port (générateur) ? ");
                    int id_port_gene = int.Parse(Console.ReadLine());

                    // Choices are 1-based indexes into get_port_list; out-of-range or non-numeric
                    // input asks again.
                    if (id_port_gene > ports.Length || id_port_gene < 1)
                    {
                        Console.WriteLine("???");
                        continue;
                    }

                    // A refused or failing port asks again.
                    if (!loopback.connect(ports[id_port_gene-1])){
                        Console.WriteLine("Port occupé.");
                        continue;
                    }
                    connexion_valide = true;
                }
                catch (System.FormatException)
                {
                    Console.WriteLine("???");
                }
            }

            pupitre.debug = 1;
            // Frames written by the generator are logged by pupitre when they arrive on its port.
            loopback.test_loopback();
        }
        /// <summary>
        /// Tries autoconnect first; only if that fails are ports listed for a manual choice, then
        /// the reception, emission and loopback tests are offered in turn.
        /// </summary>
        public static void Main()
        {
            Console.WriteLine("----- Debut tests Pupitre -----");

            // choix connexion
            Pupitre pupitre = new Pupitre();
            ConsoleKeyInfo cki;

            // test connexion auto
            if (!pupitre.autoconnect())
            {
                int i = 0;
                string[] ports = Pupitre.get_port_list();
                // Ports are numbered from 1 for the prompt below.
                foreach (string p in ports)
                    Console.WriteLine(" {0} : {1}", ++i, p);

                bool connexion_valide = false;
                while (!connexion_valide)
                {
                    try
                    {
                        Console.Write("Quel port (pupitre) ? ");
                        int id_port_pupitre = int.Parse(Console.ReadLine());

                        if (id_port_pupitre > ports.Length || id_port_pupitre < 1)
                        {
                            Console.WriteLine("???");
                            continue;
                        }

                        // A manual connect opens the port but leaves CnxPupitreEtablie unchanged.
                        if (!pupitre.connect(ports[id_port_pupitre - 1]))
                        {
                            Console.WriteLine("Port occupé.");
                            continue;
                        }
                        connexion_valide = true;
                    }
                    catch (System.FormatException)
                    {
                        Console.WriteLine("???");
                    }
                }

                Console.WriteLine("Attendre le branchement du pupitre ? [o/N]");
                cki = Console.ReadKey();
                // Only lowercase 'o' counts as yes; waiting polls msg_received every 100 ms with
                // no time limit.
                if (cki.KeyChar == 'o')
                {
                    while (!pupitre.msg_received)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }

            // Only one test runs: each answer other than 'o' moves on to the next question.
            Console.WriteLine("Test Réception ? [o/N]");
            cki = Console.ReadKey();
            if (cki.KeyChar == 'o')
            {
                TestReception(ref pupitre);
            }
            else
            {
                Console.WriteLine("Test émission ? [o/N]");
                cki = Console.ReadKey();
                if (cki.KeyChar == 'o')
                {
                    TestEmission(ref pupitre);
                }
                else
                {
                    Console.WriteLine("Test Loopback ? [o/N]");
                    if (Console.ReadKey().KeyChar == 'o')
                    {
                        TestLoopback(ref pupitre);
                    }
                }
            }

            Console.WriteLine("----- Fin tests Pupitre -----");
            Console.WriteLine("Appuyer sur une touche pour terminer.");
            Console.ReadKey();   // pour empêcher la fermeture du programme à la fin des tests
        }
        #endregion


    }
}
