namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// Names under which the client keeps its settings.
    /// </summary>
    public static class Constance
    {
        /// <summary>
        /// Server setting keys of the entity names; the current language code is appended.
        /// </summary>
        public static class SettingNames
        {
            public const string CategoryName = "EntityName.Category";
            public const string CompanyName = "EntityName.Company";
            public const string ContactName = "EntityName.Contact";
            public const string ProjectName = "EntityName.Project";
            public const string UserName = "EntityName.User";
            public const string CategoryPluralName = "EntityName.CategoryPlural";
            public const string CompanyPluralName = "EntityName.CompanyPlural";
            public const string ContactPluralName = "EntityName.ContactPlural";
            public const string ProjectPluralName = "EntityName.ProjectPlural";
            public const string UserPluralName = "EntityName.UserPlural";
        }

        /// <summary>
        /// User registry sections and value names; the per-entity names are formats of the
        /// EntityType.
        /// </summary>
        public static class StandardRegitstry
        {
            public const string DisplaySort = "DisplaySort";
            public const string ShowType = "ShowEntityType";
            public const string ShowTypeOld = "ShowType";
            public const string SortByType = "SortByEntityType";
            public const string SortByTypeOld = "SortByType";
            public const string ShowDisabled = "ShowDisabled{0}";
            public const string SortOptions = "SortOptions{0}";
            public const string ArrangeAtoZ = "ArrangeAtoZ{0}";
            public const string Editor = "Editor";
            public const string DefaultFont = "DefaultFont";
            public const string DefaultFontSize = "DefaultFontSize";
        }
    }
}
