/*
 * Holds the auto-naming configuration: fixed catalogues of date and time patterns, catalogues of
 * the fields a name can use for documents, companies, contacts and projects, and one persisted
 * rule per entity type. InstanceOf builds the catalogues once in the singleton. LoadConfig then
 * reads an enabled flag and a format string per entity from the server setting store into the
 * static Rules dictionary. SaveConfig writes the same values back under the same keys, and because
 * it reads Rules, LoadConfig must run first. DocumentAutoNamingField.FormatString turns a chosen
 * field list into a format string, and DateTimeFormatItem renders a pattern against its shared Now
 * value.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.MetaData;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;

namespace PELDEBEX.Client.Config;

/// <summary>
/// Only InstanceOf can create it because the constructor is private. The catalogue fields are
/// readonly per instance, but Rules is public and static, so every caller shares it and any caller
/// can replace it.
/// </summary>
public class DocumentAutoNaming :IClientConfig
{
    private static readonly object _locker = new();
    /// <summary>
    /// Created lazily under _locker by InstanceOf and kept for as long as the type is loaded.
    /// </summary>
    private static DocumentAutoNaming _instance;

    /// <summary>
    /// Patterns passed to DateTime.ToString through DateTimeFormatItem. Only the array reference is
    /// readonly, so callers can still overwrite individual elements.
    /// </summary>
    public readonly string[] DateFormats;
    public readonly string[] TimeFormats;

    /// <summary>
    /// Order keeps its default of 0 in every catalogue, so FieldComparerByOrder treats all entries
    /// as equal until a caller sets Order. In this list Description and Format also stay null.
    /// </summary>
    public readonly IList<DocumentAutoNamingField> DocumentFields;
    public readonly IList<DocumentAutoNamingField> CompanyFields;
    public readonly IList<DocumentAutoNamingField> ContactFields;
    public readonly IList<DocumentAutoNamingField> ProjectFields;

    /// <summary>
    /// Null until LoadConfig runs. LoadConfig fills it with rules for Document, Company and Contact
    /// only, so reading Rules[EntityType.Project] throws KeyNotFoundException even though
    /// ProjectFields exists.
    /// </summary>
    public static IDictionary<EntityType, DocumentAutoNamingRule> Rules;

    /// <summary>
    /// Builds every catalogue eagerly from literals; none of them depend on stored settings.
    /// </summary>
    private DocumentAutoNaming()
    {
        DateFormats = new[]
                      {
                          "yyMMdd",
                          "yyyyMMdd",
                          "yyyyLMMLdd",
                          "yyyyLMMLddL",
                          "yyMd",
                          "yyyyMMd",
                          "yyyyMd",
                          "yMd",
                          "yLMd",
                          "yyLMd",
                          "yyLMMLd",
                          "yyyyLMd",
                          "yyyyLMMLd",
                          "MMddyy",
                          "MMddyyyy",
                          "yyMd",
                          "yyyyMd",
                          "yyMM",
                          "yyyyMMMM",
                          "MMyy",
                          "MMddLyy",
                          "MMdLyyL"
                      };
        // Rendered the same way as DateFormats. "tt" yields the AM/PM designator of the current
        // culture, so its output varies with culture.
        TimeFormats = new[]
                      {
                          "LHmm",
                          "Hmm",
                          "LHLmmLss",
                          "HLmmLss",
                          "LHmm.ss.fff",
                          "LHmm.ff",
                          "Hmm.fff",
                          "H-mm-ss",
                          "H-mm-ss-fff",
                          "Hmmssffff",
                          "tt",
                          "tt h"
                      };

        #region 文档字段
        // Each Name becomes the token @{Name} in FormatString. Renaming an entry changes every
        // format string built from it afterwards, and strings already stored keep the old token.
        DocumentFields = new List<DocumentAutoNamingField>
                         {
                             new DocumentAutoNamingField
                             {
                                 Name = "CreateDate",
                                 DataType = DataType.Text
                             },
                             new DocumentAutoNamingField
                             {
                                 Name = "CreateTime",
                                 DataType = DataType.Text
                             },
                             new DocumentAutoNamingField
                             {
                                 Name = "Creator",
                                 DataType = DataType.String
                             },
                             new DocumentAutoNamingField
                             {
                                 Name = "Category",
                                 DataType = DataType.Integer
                             },
                             new DocumentAutoNamingField
                             {
                                 Name = "Company",
                                 DataType = DataType.Integer
                             },
                             new DocumentAutoNamingField
                             {
                                 Name = "Contact",
                                 DataType = DataType.Integer
                             },
                             new DocumentAutoNamingField
                             {
                                 Name = "Project",
                                 DataType = DataType.Text
                             }
                         };
        #endregion

        #region 公司字段
        // "Id" here and "ID" in ProjectFields differ in case, which matters both for the token
        // text and for the ordinal comparison in FieldComparerByName.
        CompanyFields = new List<DocumentAutoNamingField>
                        {
                            new DocumentAutoNamingField
                            {
                                Name = "Id",
                                Description = "ID",
                                DataType = DataType.Text
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "Company",
                                Description = "DocumentLocal_Company",
                                DataType = DataType.Integer
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "Category",
                                Description = "DocumentLocal_Category",
                                DataType = DataType.Integer
                            }
                        };
        #endregion

        #region 联系字段
        ContactFields = new List<DocumentAutoNamingField>
                        {
                            new DocumentAutoNamingField
                            {
                                Name = "Id",
                                Description = "Id",
                                DataType = DataType.Text
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "Contact",
                                Description = "DocumentLocal_Contact",
                                DataType = DataType.Text
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "Title",
                                Description = "RawField_Title",
                                DataType = DataType.Text
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "Type",
                                Description = "RawField_Type",
                                DataType = DataType.Text
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "RoleInProject",
                                Description = "RawField_RoleInProject",
                                DataType = DataType.Text
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "Company",
                                Description = "DocumentLocal_Company",
                                DataType = DataType.Integer
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "Category",
                                Description = "DocumentLocal_Category",
                                DataType = DataType.Integer
                            }
                        };
        #endregion

        #region 项目字段
        // This is the only catalogue that uses DataType.Special (for ProjectSource). No rule in
        // Rules reads or writes project settings.
        ProjectFields = new List<DocumentAutoNamingField>
                        {
                            new DocumentAutoNamingField
                            {
                                Name = "ID",
                                Description = "ID",
                                DataType = DataType.Text
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "ProjectCode",
                                Description = "Field_ProjectCode",
                                DataType = DataType.Text
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "Project_Id",
                                Description = "Project_Id",
                                DataType = DataType.Text
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "ProjectName",
                                Description = "ProjectName",
                                DataType = DataType.Text
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "ProjectSource",
                                Description = "ProjectLocal_ProjectSource",
                                DataType = DataType.Special
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "Stage",
                                Description = "Field_Stage",
                                DataType = DataType.Integer
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "Contact",
                                Description = "DocumentLocal_Contact",
                                DataType = DataType.Integer
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "Category",
                                Description = "DocumentLocal_Category",
                                DataType = DataType.Integer
                            },
                            new DocumentAutoNamingField
                            {
                                Name = "Company",
                                Description = "DocumentLocal_Company",
                                DataType = DataType.Integer
                            }
                        };
        #endregion

    }

    /// <summary>
    /// Takes the lock on every call, not only the first, so concurrent first calls still produce a
    /// single instance, at the cost of one lock per access.
    /// </summary>
    public static DocumentAutoNaming InstanceOf()
    {
        lock (_locker)
        {
            _instance ??= new DocumentAutoNaming();
            return _instance;
        }
    }

    /// <summary>
    /// Replaces Rules with a new dictionary, so code holding the old dictionary keeps the earlier
    /// values. A missing enabled setting gives Enabled false, and a missing naming setting gives
    /// FormatString null.
    /// </summary>
    public void LoadConfig()
    {
        Rules = new Dictionary<EntityType, DocumentAutoNamingRule>();

        // Add would throw on a duplicate key, but each entity type is added once into the fresh
        // dictionary.
        Rules.Add(EntityType.Document,
            new DocumentAutoNamingRule {EntityType = EntityType.Document, Enabled = GetDocumentEnabled(EntityType.Document), FormatString = GetDocumentNaming(EntityType.Document)});
        Rules.Add(EntityType.Company,
            new DocumentAutoNamingRule {EntityType = EntityType.Company, Enabled = GetDocumentEnabled(EntityType.Company), FormatString = GetDocumentNaming(EntityType.Company)});
        Rules.Add(EntityType.Contact,
            new DocumentAutoNamingRule {EntityType = EntityType.Contact, Enabled = GetDocumentEnabled(EntityType.Contact), FormatString = GetDocumentNaming(EntityType.Contact)});
    }

    /// <summary>
    /// Writes back the six keys LoadConfig reads. It indexes Rules directly, so it throws
    /// NullReferenceException if LoadConfig never ran and KeyNotFoundException if Rules was
    /// replaced without one of these types.
    /// </summary>
    public void SaveConfig()
    {
        SaveDocumentEnabled(EntityType.Document);
        SaveDocumentNaming(EntityType.Document);

        SaveDocumentEnabled(EntityType.Company);
        SaveDocumentNaming(EntityType.Company);

        SaveDocumentEnabled(EntityType.Contact);
        SaveDocumentNaming(EntityType.Contact);
    }

    /// <summary>
    /// The key is built from the enum name; for EntityType.Company it is
    /// "AutoNamingCompanyEnabled".
    /// </summary>
    private bool GetDocumentEnabled(EntityType e)
    {
        bool rtv = false;
        var setting = ServerProvider.Server.ServerSettingDB.Get($"AutoNaming{e}Enabled");
        if (setting != null)
        {
            // TryParse accepts "True" or "false" in any case. Other text such as "1" leaves rtv
            // false, because TryParse writes false on failure.
            bool.TryParse(setting.Value, out rtv);
        }
        return rtv;
    }

    /// <summary>
    /// Returns the stored text unchanged, including an empty string. Null means the setting does
    /// not exist.
    /// </summary>
    private string GetDocumentNaming(EntityType e)
    {
        var setting = ServerProvider.Server.ServerSettingDB.Get($"AutoNaming{e}NamingString");
        if (setting != null)
            return setting.Value;
        return null;
    }

    private void SaveDocumentEnabled(EntityType e)
    {
        // bool.ToString writes "True" or "False", which TryParse in GetDocumentEnabled reads back,
        // so the flag survives a save and load.
        ServerProvider.Server.ServerSettingDB.SaveOrUpdate(new ServerSetting {Key = $"AutoNaming{e}Enabled", Value = Rules[e].Enabled.ToString()});
    }

    private void SaveDocumentNaming(EntityType e)
    {
        // FormatString may be null here when the naming setting was absent at load time; it is
        // passed to the store as it is.
        ServerProvider.Server.ServerSettingDB.SaveOrUpdate(new ServerSetting {Key = $"AutoNaming{e}NamingString", Value = Rules[e].FormatString});
    }
}

/// <summary>
/// One persisted naming rule. Enabled and FormatString round-trip through the setting store under
/// keys built from EntityType.
/// </summary>
public class DocumentAutoNamingRule
{
    public EntityType EntityType { get; set; }
    public bool Enabled { get; set; }
    public string FormatString { get; set; }
}

public class DocumentAutoNamingField
{
    /// <summary>
    /// Sort key for FieldComparerByOrder; nothing in this file assigns it.
    /// </summary>
    public int Order { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public DataType DataType { get; set; }
    public DateTimeFormatItem Format { get; set; }

    /// <summary>
    /// Wraps each Name as @{Name} and joins the results with colons, in list order rather than by
    /// Order. For example, CreateDate then Creator gives "@{CreateDate}:@{Creator}". An empty list
    /// gives string.Empty, and a null list throws on Count.
    /// </summary>
    public static string FormatString(List<DocumentAutoNamingField> selectedFields)
    {
        var formatString = string.Empty;
        if (0 < selectedFields.Count)
        {
            var para = new string[selectedFields.Count];
            for (var i = 0; i < selectedFields.Count; i++)
            {
                // In the interpolated string, the doubled braces produce literal braces around the
                // interpolated name.
                para[i] = $"@{{{selectedFields[i].Name}}}";
            }
            formatString = string.Join(":", para);
        }

        return formatString;
    }

    /// <summary>
    /// Sorts ascending by Order, and equal values compare as 0. List.Sort is not stable, so fields
    /// with the same Order can come out in any relative order.
    /// </summary>
    public class FieldComparerByOrder : IComparer<DocumentAutoNamingField>
    {
        public int Compare(DocumentAutoNamingField x, DocumentAutoNamingField y)
        {
            if (x.Order < y.Order)
                return -1;
            if (x.Order > y.Order)
                return 1;

            return 0;
        }
    }

    /// <summary>
    /// The comparison is ordinal, so it is case-sensitive and goes by character code: "ID" sorts
    /// before "Id" because 'D' precedes 'd'.
    /// </summary>
    public class FieldComparerByName : IComparer<DocumentAutoNamingField>
    {
        public int Compare(DocumentAutoNamingField x, DocumentAutoNamingField y)
        {
            return string.Compare(x.Name, y.Name, StringComparison.Ordinal);
        }
    }
}

public class DateTimeFormatItem
{
    private string _format;
    /// <summary>
    /// Set once when the type is initialized and shared by every instance, so ToString shows that
    /// moment, not the time of the call, unless a caller assigns Now.
    /// </summary>
    public static DateTime Now = DateTime.Now;

    public DateTimeFormatItem(string format)
    {
        Format = format;
    }

    public string Format
    {
        get => _format;
        set => _format = value;
    }

    public override string ToString()
    {
        // Wraps the formatted text in square brackets; for example, the pattern "H-mm-ss" at
        // 9:05:07 gives "[9-05-07]". A null Format falls back to the general date-time format.
        return $"[{Now.ToString(Format)}]";
    }
}
