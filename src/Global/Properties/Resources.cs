/*
 * Supplies nine general captions as fixed English strings; each property returns the same literal
 * every time, whatever the current language.
 */
namespace PELDEBEX.Client.Global.Properties
{
    /// <summary>
    /// The client's general captions.
    /// </summary>
    public static class Resources
    {
        public static string General_Categories => "Categories";

        public static string General_DueDate => "Due Date";

        public static string General_EndDate => "End Date";

        public static string General_Priority => "Priority";

        public static string General_ProjectID => "Project ID";

        public static string General_ProjectName => "Project Name";

        public static string General_StartDate => "Start Date";

        public static string General_Status => "Status";

        public static string General_Type => "Type";
    }
}
