/*
 * Reads attribute values from types by reflection, chiefly the message id stored in
 * MessageAttribute.
 */
using System;
using System.Linq;
using System.Reflection;

namespace PridaVan.Ipc.Messages.Attributes
{
    public static class AttributesExtensions
    {
        public static byte GetIdAttributeValue(this Type type)
        {
            // A type without MessageAttribute gets 0, which is also the id
            // ButtonStateChangedRequest declares, so a result of 0 alone does not prove that a
            // type is a message.
            return GetAttributeValue<MessageAttribute, byte>(type, attr => attr.Id);
        }

        public static T GetAttribute<T>(this MemberInfo member, bool isRequired)
            where T : Attribute
        {
            // SingleOrDefault returns null when the attribute is absent and throws when it appears
            // more than once; base types are not searched.
            var attribute = member.GetCustomAttributes(typeof(T), false).SingleOrDefault();

            if (attribute == null && isRequired)
            {
                throw new ArgumentException(
                    string.Format("The {0} attribute must be defined on member {1}", typeof(T).Name, member.Name));
            }

            return (T)attribute;
        }

        public static TValue GetAttributeValue<TAttribute, TValue>(this Type type, Func<TAttribute, TValue> valueSelector)
            where TAttribute : Attribute
        {
            // Searches base types too and takes the first match.
            var att = type.GetCustomAttributes(typeof(TAttribute), true).FirstOrDefault() as TAttribute;
            if (att != null)
            {
                return valueSelector(att);
            }

            return default(TValue);
        }
    }
}
