/*
 * Represents one kind of permission together with an allowed flag. Equality looks only at
 * PermissionSetting: IsAllowed is ignored by Equals, GetHashCode and every == overload. So a
 * permission with IsAllowed false still equals the matching preset.
 */
using System;

namespace PELDEBEX.Client.Config
{
    [Serializable]
    public class Permission : IEquatable<Permission>
    {
        private PermissionsEnum _permissionsSettings;
        public enum PermissionsEnum
        {
            AllowDeleteEntity, AllowDeleteItems, AllowShareCategory
        }

        /// <summary>
        /// Ready-made allowed permissions, one for each enum value. They are shared objects, so
        /// setting IsAllowed on one changes it for every holder.
        /// </summary>
        public static Permission AllowDeleteEntity = new Permission { IsAllowed = true, PermissionSetting = PermissionsEnum.AllowDeleteEntity} ;
        public static Permission AllowDeleteItems = new Permission { IsAllowed = true, PermissionSetting = PermissionsEnum.AllowDeleteItems };
        public static Permission AllowShareCategory = new Permission { IsAllowed = true, PermissionSetting = PermissionsEnum.AllowShareCategory };

        private bool _isAllowed;

        public PermissionsEnum PermissionSetting
        {
            get { return _permissionsSettings; }
            set { _permissionsSettings = value; }
        }

        public bool IsAllowed
        {
            get { return _isAllowed; }
            set { _isAllowed = value; }
        }

        public bool Equals(Permission other)
        {
            if (ReferenceEquals(other, this)) return true;
            if (other == null) return false;
            return (PermissionSetting == other.PermissionSetting);
        }


        /// <summary>
        /// The hash comes from the enum name plus a separator, so AllowDeleteItems hashes the
        /// string "AllowDeleteItems|". Equal permissions share a setting and therefore share a
        /// hash.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = String.Format("{0}|", PermissionSetting.ToString());
            return hash.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(obj, this)) return true;
            if (obj == null) return false;
            // The exact type check means an instance of a derived type never equals a base
            // Permission.
            if (obj.GetType() != GetType()) return false;
            var type = (Permission)obj;
            return Equals(type);
        }

        /// <summary>
        /// The reference check comes first, so two nulls compare equal, while only one null gives
        /// false.
        /// </summary>
        public static bool operator ==(Permission obj1, Permission obj2)
        {
            if (ReferenceEquals(obj1, obj2)) return true;
            if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null)) return false;
            return obj1.Equals(obj2);
        }

        public static bool operator !=(Permission obj1, Permission obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// With obj2 typed as object, this calls Equals(object) and its type check. Comparing
        /// against a string, for example, returns false.
        /// </summary>
        public static bool operator ==(Permission obj1, object obj2)
        {
            if (ReferenceEquals(obj1, obj2)) return true;
            if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null)) return false;
            return obj1.Equals(obj2);
        }

        public static bool operator !=(Permission obj1, object obj2)
        {
            return !(obj1 == obj2);
        }

        /// <summary>
        /// The operands are reversed here, so the Permission side's Equals decides the result.
        /// </summary>
        public static bool operator ==(object obj1, Permission obj2)
        {
            if (ReferenceEquals(obj1, obj2)) return true;
            if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null)) return false;
            return obj2.Equals(obj1);
        }

        public static bool operator !=(object obj1, Permission obj2)
        {
            return !(obj1 == obj2);
        }
    }
}
