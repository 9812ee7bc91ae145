namespace PELDEBEX.Client.Function
{
    public static class NotifyFunction
    {
        /// <summary>The server setting key of the companies' default category.</summary>
        public const string DefualtCategoryKey = "MALoader.CompanyDefaultCategory";
    }
}
