using System.Globalization;

namespace PELDEBEX.Client.Global
{
    /// <summary>
    /// What is left of the client's hidden string table. Nothing decodes it: an id stands for its
    /// own decimal digits, which keeps the keys distinct and stable.
    /// </summary>
    public static class StringTable
    {
        public static string Get(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
