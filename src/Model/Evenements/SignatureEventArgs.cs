/*
 * Logs that signatures were given for a batch of events, either RRI events or fouls but never
 * both. The constructor that is called sets _typeRRIEvent and fills only the matching list. An
 * empty list throws, so DescriptionEvt can always read element 0.
 */
using System;
using System.Collections.Generic;
using Basket2.Model.Exceptions;

namespace Basket2.Model.Evenements
{
    [Serializable]
    internal class SignatureEventArgs : BaseEventArgs
    {
        private bool _typeRRIEvent;

        public List<RRIEventArgs> ListEvtRRI { get; private set; }
        public List<FauteEventArgs> ListEvtFaute { get; private set; }

        public SignatureEventArgs(Rencontre r, List<RRIEventArgs> listEvtRRI) : base(r,null)
        {
            if (listEvtRRI.Count >= 1)
            {
                _typeRRIEvent = true;
                ListEvtRRI = listEvtRRI;
            }
            else throw new Exception();
        }

        public SignatureEventArgs(Rencontre r, List<FauteEventArgs> listEvtFaute)
            : base(r,null)
        {
            if (listEvtFaute.Count >= 1)
            {
                _typeRRIEvent = false;
                ListEvtFaute = listEvtFaute;
            }
            else throw new Exception();
        }

        protected override string DescriptionEvt(bool brief)
        {
            string msg = string.Empty;
            string ID = string.Empty;

            if (_typeRRIEvent)
            {
                ID = "(ID :";
                // The label comes from the first event's TypeEvtORRI, so a mixed list is named
                // after its first element. With two incidents numbered 3 and 4 and IDs 10 and 11,
                // the loop and the removal of the trailing commas give "Signatures des incidents
                // 3, 4 effectuées (ID : 10, 11)".
                if (ListEvtRRI.Count > 1)
                {
                    msg += "Signatures des " + ListEvtRRI[0].TypeEvtORRI(false).ToLower() + "s";
                    foreach (RRIEventArgs e in ListEvtRRI)
                    {
                        msg += " " + e.Numero + ",";
                        ID += " " + e.IdEvt + ",";
                    }
                    msg = msg.Substring(0, msg.Length - 1);
                    ID = ID.Substring(0, ID.Length - 1);
                }
                else
                {
                    // A single event uses the definite article, giving for example "Signatures de
                    // l'incident 3 effectuées (ID : 10)".
                    msg += "Signatures de " + ListEvtRRI[0].TypeEvtORRI(true).ToLower() + " " + ListEvtRRI[0].Numero;
                    ID += " " + ListEvtRRI[0].IdEvt;
                }
                msg += " effectuées " + ID + ")";
            }
            else
            {
                if (ListEvtFaute.Count > 1)
                {
                    msg += "Signatures des fautes disqualifiantes et/ou techniques effectuées (ID :";
                    foreach (FauteEventArgs e in ListEvtFaute)
                    {
                        msg += " " + e.IdEvt + ",";
                    }
                    // Removes the last comma before the parenthesis is closed, giving for example
                    // "(ID : 10, 11)".
                    msg = msg.Substring(0, msg.Length - 1);
                    msg += ")";
                }
                else msg += "Signatures de la faute disqualifiante ou technique effectuées (ID : " + ListEvtFaute[0].IdEvt + ")";
            }
            return FormatMsgSelonEtatEvt(msg);
        }
    }
    }
