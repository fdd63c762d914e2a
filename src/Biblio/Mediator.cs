using System;
using System.Collections.Generic;

namespace Basket2.Biblio
{
    /// <summary>
    /// Messagerie entre les vues et les ViewModels : chaque clé (un nom de Properties.Strings)
    /// appelle toutes les actions enregistrées pour elle, avec le paramètre du message.
    /// </summary>
    public sealed class Mediator
    {
        private static readonly Mediator _instance = new Mediator();

        private readonly Dictionary<string, List<Action<object>>> _actions = new Dictionary<string, List<Action<object>>>();

        public static Mediator Instance
        {
            get { return _instance; }
        }

        private Mediator()
        {
        }

        public void Register(string message, Action<object> action)
        {
            lock (_actions)
            {
                List<Action<object>> liste;
                if (!_actions.TryGetValue(message, out liste))
                {
                    liste = new List<Action<object>>();
                    _actions.Add(message, liste);
                }
                liste.Add(action);
            }
        }

        /// <summary>
        /// Retire l'action : un délégué égal (même cible, même méthode) suffit.
        /// </summary>
        public void Unregister(string message, Action<object> action)
        {
            lock (_actions)
            {
                List<Action<object>> liste;
                if (_actions.TryGetValue(message, out liste))
                {
                    liste.Remove(action);
                }
            }
        }

        public void SendMessage(string message)
        {
            SendMessage(message, null);
        }

        /// <summary>
        /// Les actions sont appelées sur une copie de la liste : une action peut donc se retirer
        /// (fenêtre qui se ferme) ou en ajouter pendant l'envoi.
        /// </summary>
        public void SendMessage(string message, object param)
        {
            Action<object>[] copie;
            lock (_actions)
            {
                List<Action<object>> liste;
                if (!_actions.TryGetValue(message, out liste))
                {
                    return;
                }
                copie = liste.ToArray();
            }
            foreach (Action<object> action in copie)
            {
                action(param);
            }
        }
    }
}
