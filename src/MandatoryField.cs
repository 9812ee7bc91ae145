/*
 * Identifies a field that can be marked mandatory by pairing an entity type with a field name, and
 * gives it value equality over that pair. Static instances are predefined for contact and company
 * fields. GetHashCode, both Equals overloads and all six operators agree: two instances are equal
 * when their EntityType and FieldName match. The operators settle reference and null cases
 * themselves before delegating to Equals.
 */
namespace PELDEBEX.Client.Config;

using System;
using PELDEBEX.ServerCluster.Object;

[Serializable]
public class MandatoryField : IEquatable<MandatoryField> 
{
    public enum Fields
    {
        FirstName, LastName, CompanyName, CategoryName, Prefix,
        MiddleName, JobTitle, Website, Email, PhoneNumber,
        Address,BusinessCard
    }

    /// <summary>
    /// These are shared, settable instances. Changing EntityType or FieldName on one changes it for
    /// every user of that field and changes its hash.
    /// </summary>
    public static MandatoryField ContactFirstNameField = new() { EntityType = EntityType.ContactEntity, FieldName = Fields.FirstName };
    public static MandatoryField ContactLastNameField = new() { EntityType = EntityType.ContactEntity, FieldName = Fields.LastName };
    public static MandatoryField ContactCompanyField = new() { EntityType = EntityType.ContactEntity, FieldName = Fields.CompanyName };
    public static MandatoryField ContactCategoryField = new() { EntityType = EntityType.ContactEntity, FieldName = Fields.CategoryName };
    public static MandatoryField ContactPrefixField = new() { EntityType = EntityType.ContactEntity, FieldName = Fields.Prefix };
    public static MandatoryField ContactMiddleNameField = new() { EntityType = EntityType.ContactEntity, FieldName = Fields.MiddleName };
    public static MandatoryField ContactJobTitleField = new() { EntityType = EntityType.ContactEntity, FieldName = Fields.JobTitle };
    public static MandatoryField ContactWebsiteField = new() { EntityType = EntityType.ContactEntity, FieldName = Fields.Website };
    public static MandatoryField ContactEmailField = new() { EntityType = EntityType.ContactEntity, FieldName = Fields.Email };
    public static MandatoryField ContactPhoneNumberField = new() { EntityType = EntityType.ContactEntity, FieldName = Fields.PhoneNumber };
    public static MandatoryField ContactAddressField = new() { EntityType = EntityType.ContactEntity, FieldName = Fields.Address };
    public static MandatoryField ContactBusinessCardField = new() { EntityType = EntityType.ContactEntity, FieldName = Fields.BusinessCard };

    public static MandatoryField CompanyCompanyNameField = new() { EntityType = EntityType.Company, FieldName = Fields.CompanyName };
    public static MandatoryField CompanyWebsiteField = new() { EntityType = EntityType.Company, FieldName = Fields.Website };
    public static MandatoryField CompanyCategoryField = new() { EntityType = EntityType.Company, FieldName = Fields.CategoryName };
    public static MandatoryField CompanyEmailField = new() { EntityType = EntityType.Company, FieldName = Fields.Email };
    public static MandatoryField CompanyPhoneNumberField = new() { EntityType = EntityType.Company, FieldName = Fields.PhoneNumber };
    public static MandatoryField CompanyAddressField = new() { EntityType = EntityType.Company, FieldName = Fields.Address };
    
    /// <summary>
    /// Keep EntityType and FieldName unchanged while an instance is a key in a hashed collection,
    /// since the hash and equality are derived from them.
    /// </summary>
    public EntityType EntityType { get; set; }

    public Fields FieldName { get; set; }

    /// <summary>
    /// Hashes the concatenated string forms of the two properties. Equal pairs give equal strings
    /// and so equal hashes.
    /// </summary>
    public override int GetHashCode()
    {
        return $"{EntityType}{FieldName}".GetHashCode();
    }

    /// <summary>
    /// Here other == null binds to the (MandatoryField, MandatoryField) operator, which answers
    /// null by reference checks before it would call Equals, so there is no recursion.
    /// </summary>
    public bool Equals(MandatoryField other)
    {
        if (ReferenceEquals(other, this))
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        return EntityType == other.EntityType && FieldName == other.FieldName;
    }

    /// <summary>
    /// The exact GetType check means an instance of a derived type is never equal to a base
    /// instance, even when both properties match.
    /// </summary>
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
        if (obj.GetType() != this.GetType())
        {
            return false;
        }
        MandatoryField item = (MandatoryField)obj;
        return Equals(item);
    }

    /// <summary>
    /// Chosen when both operands are typed as MandatoryField. The reference checks make two nulls
    /// equal and a null never equal to a non-null.
    /// </summary>
    public static bool operator ==(MandatoryField obj1, MandatoryField obj2)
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

    public static bool operator !=(MandatoryField obj1, MandatoryField obj2)
    {
        return !(obj1 == obj2);
    }

    /// <summary>
    /// obj2 is typed as object, so this calls the Equals(object) override, and its exact-type check
    /// applies.
    /// </summary>
    public static bool operator ==(MandatoryField obj1, object obj2)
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

    public static bool operator !=(MandatoryField obj1, object obj2)
    {
        return !(obj1 == obj2);
    }

    /// <summary>
    /// Mirrors the previous operator with the operands swapped, calling Equals on the
    /// MandatoryField side.
    /// </summary>
    public static bool operator ==(object obj1, MandatoryField obj2)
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

    public static bool operator !=(object obj1, MandatoryField obj2)
    {
        return !(obj1 == obj2);
    }
}
