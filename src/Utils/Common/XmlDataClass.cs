/*
 * FromXml<T> passes typeof(T) to the Type overload and casts the result. ToXml serializes by the
 * object's runtime type, so a derived object is written with its own members.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace PELDEBEX.Utils.Common
{
    /// <summary>
    /// Turns objects into XML text and back with XmlSerializer.
    /// </summary>
    public static class XmlDataClass
    {
        public static T FromXml<T>(this string xml)
        {
            return (T)FromXml(typeof(T), xml);
        }

        public static object FromXml(Type type, string xml)
        {
            using (var reader = new StringReader(xml))
            {
                // A document whose root element does not match type makes Deserialize throw an
                // InvalidOperationException before any cast is reached.
                return new XmlSerializer(type).Deserialize(reader);
            }
        }

        public static string ToXml(this object value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}
