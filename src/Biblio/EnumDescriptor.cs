/*
 * Extension method giving an enum value's DescriptionAttribute text, or its ToString name when the
 * member has none.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Basket2.Biblio
{
    public static class EnumDescriptor
    {
        /// <summary>
        /// Texte de l'attribut Description de la valeur, sinon son nom.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            // An undefined number or a combination of flags names no field, so the ToString text
            // is returned unchanged.
            FieldInfo champ = value.GetType().GetField(value.ToString());
            if (champ != null)
            {
                DescriptionAttribute attribut = (DescriptionAttribute)Attribute.GetCustomAttribute(champ, typeof(DescriptionAttribute));
                if (attribut != null)
                {
                    return attribut.Description;
                }
            }
            return value.ToString();
        }
    }
}
