using System;

namespace Basket2.Biblio
{
    /// <summary>
    /// Valeur d'une liste de choix avec le texte affiché pour elle.
    /// </summary>
    [Serializable]
    public class ValueAndText<T>
    {
        public T Value { get; private set; }
        public string Text { get; private set; }

        public ValueAndText(T value, string text)
        {
            Value = value;
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }
    }
}
