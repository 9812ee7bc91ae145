namespace PELDEBEX.Client.Language
{
    /// <summary>
    /// The client's default entity names; each is also the language key of its translation.
    /// </summary>
    public static class AppTexts
    {
        public const string EntityName_Category = "Category";
        public const string EntityName_Company = "Company";
        public const string EntityName_Contact = "Contact";
        public const string EntityName_Project = "Project";
        public const string EntityName_User = "User";
        public const string EntityName_CategoryPlural = "Categories";
        public const string EntityName_CompanyPlural = "Companies";
        public const string EntityName_ContactPlural = "Contacts";
        public const string EntityName_ProjectPlural = "Projects";
        public const string EntityName_UserPlural = "Users";
    }
}
