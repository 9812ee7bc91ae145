using System;
using PELDEBEX.Client.Language;

namespace PELDEBEX.Client.Config;

[Serializable]
public class FieldLabelConfig
{
    /// <summary> 显示项的Id编码 </summary>
    public string Id { get; set; }

    /// <summary> 显示项的Name编码 </summary>
    public string Name { get; set; }

    /// <summary> 显示项的自定义显示名称 </summary>
    public string DisplayName { get; set; }

    /// <summary> 项目是否可见 </summary>
    public bool IsVisible { get; set; }

    /// <summary>
    /// ToString 用于下拉列表显示
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // A blank or whitespace custom name falls back to the localized text for Name.
        if (!string.IsNullOrWhiteSpace(DisplayName))
        {
            return DisplayName;
        }
        else
            return LanguageService.GetString(Name);
    }
}
