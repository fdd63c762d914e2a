using System;
using System.Runtime.Serialization;
using Basket2.Model;

namespace Basket2.Modules.Backup
{
    /// <summary>
    /// Restricts the reading of a game file to the types a saved Rencontre holds: the program's own
    /// types and, from mscorlib, primitives, strings, dates, durations, Nullable and the generic
    /// collections with their comparers. Delegates and every other type are refused, so a file
    /// from elsewhere cannot make the formatter build them.
    /// </summary>
    class RencontreBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !Autorise(type))
                throw new SerializationException("Type non autorisé dans un fichier de rencontre : " + typeName);
            return type;
        }

        private static bool Autorise(Type type)
        {
            if (type.IsArray)
                return Autorise(type.GetElementType());
            if (type.IsGenericType && !type.IsGenericTypeDefinition)
            {
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!Autorise(argument))
                        return false;
                }
                type = type.GetGenericTypeDefinition();
            }
            if (type.Assembly == typeof(Rencontre).Assembly)
                return true;
            if (type.Assembly != typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(type))
                return false;
            return type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(TimeSpan)
                || type == typeof(Nullable<>) || type.Namespace == "System.Collections.Generic";
        }
    }
}
