/*
 * Represents one connector value, an organization ID or a URL, identified by its FieldName.
 * Equality, hashing and all the operators compare FieldName only, so an AdministrationSettings
 * list filled through Add or the indexer holds at most one entry per field. The two static
 * instances have empty values and serve as lookup keys. Reading them through a settings indexer
 * stores a copy, and the stored copy is where a real Value lives.
 */
using System;

using PELDEBEX.Client.Global;

namespace PELDEBEX.Client.Config
{
    [Serializable]
    public class Connector: IEquatable<Connector>
    {
        /// <summary>
        /// Shared mutable instances with an empty value; an indexer read on a settings list
        /// stores a copy of them.
        /// </summary>
        public static Connector OrganizationID = new Connector {Value = "", FieldName = Fields.OrganizationID};
        public static Connector URL = new Connector {Value = "", FieldName = Fields.URL};
        private string m_value;
        private Fields m_field_name;

        public string Value
        {
            get => m_value;
            set => m_value = value;
        }

        public Fields FieldName
        {
            get => m_field_name;
            set => m_field_name = value;
        }

        /// <summary>
        /// Value plays no part in equality, so {URL, "a"} equals {URL, "b"}, and adding the second
        /// to a settings list replaces the first.
        /// </summary>
        public bool Equals(Connector other)
        {
            if (ReferenceEquals(other, this))
            {
                return true;
            }

            if (other == null)
            {
                return false;
            }

            return FieldName == other.FieldName;
        }

        public override int GetHashCode()
        {
            // The hash uses FieldName alone, as equality does, so equal connectors hash alike.
            return FieldName.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, this))
            {
                return true;
            }

            if (obj == null)
            {
                return false;
            }

            // Requires the exact runtime type, so an instance of a derived type never equals a
            // Connector.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            var other = (Connector)obj;
            return Equals(other);
        }

        /// <summary>
        /// Two nulls are equal, exactly one null is unequal, and otherwise the FieldName values are
        /// compared.
        /// </summary>
        public static bool operator ==(Connector obj1, Connector obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.Equals(obj2);
        }

        public static bool operator !=(Connector obj1, Connector obj2)
        {
            return !(obj1 == obj2);
        }
        /// <summary>
        /// The mixed-type overloads route to Equals(object), which returns false for any
        /// non-Connector object.
        /// </summary>
        public static bool operator ==(Connector obj1, Object obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj1.Equals(obj2);
        }
        public static bool operator !=(Connector obj1, Object obj2)
        {
            return !(obj1 == obj2);
        }
        public static bool operator ==(Object obj1, Connector obj2)
        {
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null))
            {
                return false;
            }

            return obj2.Equals(obj1);
        }

        public static bool operator !=(Object obj1, Connector obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// Its two members are the only fields a Connector can name, so a list kept through Add or
        /// the indexer holds at most two connectors.
        /// </summary>
        public enum Fields
        {
            OrganizationID,
            URL
        }
    }
}
