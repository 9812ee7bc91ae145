/*
 * Defines two option enumerations: a list filter for incoming, outgoing or all items, and a
 * dictionary language choice.
 */
using System.ComponentModel;

namespace PELDEBEX.Client.Config
{
    public enum ItemListView
    {
        Incoming,
        Outgoing,
        All
    }

    /// <summary>
    /// Member names are culture codes with underscores. Description gives the readable name, for
    /// example en_gb reads "English (United Kingdom)".
    /// </summary>
    public enum DictionaryLanguage
    {
        [Description("Dutch (Netherlands)")] nl_nl,
        [Description("English (Canada)")] en_ca,
        [Description("English (United Kingdom)")] en_gb,
        [Description("English (United States)")] en_us,
        [Description("French (France)")] fr_fr,
        [Description("German (Germany)")] de_de,
        [Description("Portuguese (Brazil)")] pt_br,
        [Description("Portuguese (Portugal)")] pt_pt,
        [Description("Spanish (Spain)")] es_es,
    }
}
