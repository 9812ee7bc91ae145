/*
 * Formats a field label config as display text by interpolating it, which uses its string
 * conversion.
 */
namespace PELDEBEX.Client.Config;

public static class ConfigUtils {
    public static string GetLabelText(FieldLabelConfig fieldLabelConfig) {
        return $"{fieldLabelConfig}";
    }
}
