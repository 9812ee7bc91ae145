/*
 * Holds the singular and plural display names for five entity kinds. LoadConfig first sets each
 * name from the language resources, then overrides it with a server setting whose key carries the
 * current language code. SaveConfig writes the current names back under that same
 * language-specific key. The constructor subscribes to LanguageService.LanguageChanging so that a
 * language switch reloads every name.
 */
using System;

using Microsoft.Extensions.Logging;

using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Client.Language;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// Define general entity names, e.g. category, company, contact, etc...
    /// in different language
    /// </summary>
    public class EntityName: IClientConfig
    {
        private static readonly ILogger mLogger =
            AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// These start from the AppTexts resource values and serve as the fallback whenever no
        /// translation or server value replaces them.
        /// </summary>
        public static string Category = AppTexts.EntityName_Category;
        public static string Company = AppTexts.EntityName_Company;
        public static string Contact = AppTexts.EntityName_Contact;
        public static string Project = AppTexts.EntityName_Project;
        public static string User = AppTexts.EntityName_User;
        
        public static string CategoryPlural = AppTexts.EntityName_CategoryPlural;
        public static string CompanyPlural = AppTexts.EntityName_CompanyPlural;
        public static string ContactPlural = AppTexts.EntityName_ContactPlural;
        public static string ProjectPlural = AppTexts.EntityName_ProjectPlural;
        public static string UserPlural = AppTexts.EntityName_UserPlural;

        private static EntityName _instance;
        private static readonly object _lockHelper = new object();

        private readonly IClientImpl _serverProxy;

        public static EntityName InstanceOf()
        {
            lock (_lockHelper)
            {
                // The instance is created lazily under the lock. The constructor therefore runs
                // once, and the LanguageChanging handler is attached only once.
                return _instance ?? (_instance = new EntityName());
            }
        }

        private EntityName()
        {
            _serverProxy = ServerProvider.Server;

            // The handler reloads all names on every LanguageChanging event, and the event keeps a
            // reference to this instance.
            LanguageService.LanguageChanging += delegate
            {
                LoadConfig();
            };
        }

        public void LoadConfig()
        {
            // The language resources are applied first, so the defaults passed to
            // LoadMessageFromSetting are already in the current language. For example, if the
            // server has no company setting for that language, Company keeps the translated text.
            ChangeLanguage();

            Category = LoadMessageFromSetting(Constance.SettingNames.CategoryName, Category);
            Company = LoadMessageFromSetting(Constance.SettingNames.CompanyName, Company);
            Contact = LoadMessageFromSetting(Constance.SettingNames.ContactName, Contact);
            Project = LoadMessageFromSetting(Constance.SettingNames.ProjectName, Project);
            User = LoadMessageFromSetting(Constance.SettingNames.UserName, User);

            CategoryPlural = LoadMessageFromSetting(Constance.SettingNames.CategoryPluralName, CategoryPlural);
            CompanyPlural = LoadMessageFromSetting(Constance.SettingNames.CompanyPluralName, CompanyPlural);
            ContactPlural = LoadMessageFromSetting(Constance.SettingNames.ContactPluralName, ContactPlural);
            ProjectPlural = LoadMessageFromSetting(Constance.SettingNames.ProjectPluralName, ProjectPlural);
            UserPlural = LoadMessageFromSetting(Constance.SettingNames.UserPluralName, UserPlural);
        }

        public void SaveConfig()
        {
            SaveMessageToSetting(Constance.SettingNames.CategoryName, Category);
            SaveMessageToSetting(Constance.SettingNames.CompanyName, Company);
            SaveMessageToSetting(Constance.SettingNames.ContactName, Contact);
            SaveMessageToSetting(Constance.SettingNames.ProjectName, Project);
            SaveMessageToSetting(Constance.SettingNames.UserName, User);

            SaveMessageToSetting(Constance.SettingNames.CategoryPluralName, CategoryPlural);
            SaveMessageToSetting(Constance.SettingNames.CompanyPluralName, CompanyPlural);
            SaveMessageToSetting(Constance.SettingNames.ContactPluralName, ContactPlural);
            SaveMessageToSetting(Constance.SettingNames.ProjectPluralName, ProjectPlural);
            SaveMessageToSetting(Constance.SettingNames.UserPluralName, UserPlural);
        }

        public void ChangeLanguage()
        {
            // The current field value is passed as the default, which is the value used when no
            // resource string is found.
            Category = LanguageService.GetStringDefault(AppTexts.EntityName_Category, Category);
            Company = LanguageService.GetStringDefault(AppTexts.EntityName_Company, Company);
            Contact = LanguageService.GetStringDefault(AppTexts.EntityName_Contact, Contact);
            Project = LanguageService.GetStringDefault(AppTexts.EntityName_Project, Project);
            User = LanguageService.GetStringDefault(AppTexts.EntityName_User, User);

            CategoryPlural = LanguageService.GetStringDefault(AppTexts.EntityName_CategoryPlural, CategoryPlural);
            CompanyPlural = LanguageService.GetStringDefault(AppTexts.EntityName_CompanyPlural, CompanyPlural);
            ContactPlural = LanguageService.GetStringDefault(AppTexts.EntityName_ContactPlural, ContactPlural);
            ProjectPlural = LanguageService.GetStringDefault(AppTexts.EntityName_ProjectPlural, ProjectPlural);
            UserPlural = LanguageService.GetStringDefault(AppTexts.EntityName_UserPlural, UserPlural);
        }

        /// <summary>
        /// Returns the server setting's value when it exists and is non-empty. Otherwise it returns
        /// defaultMessage, so the name is unchanged by a missing or blank setting.
        /// </summary>
        private string LoadMessageFromSetting(string keyName, string defaultMessage)
        {
            string message = defaultMessage;
            try
            {
                ServerSetting setting = _serverProxy.ServerSettingDB.Get(GetCurrentLanguageKeyName(keyName));

                if (setting == null || string.IsNullOrEmpty(setting.Value))
                {
                    message = defaultMessage;
                }
                else
                {
                    message = setting.Value;
                }
            }
            catch (Exception ex)
            {
                // On any server error the method returns the default, so the field keeps its
                // current name.
                mLogger.LogError(ex, "Error when LoadMessageFromSetting");
            }

            return message;
        }

        private void SaveMessageToSetting(string keyName, string message)
        {
            try
            {
                // Failures are logged and not rethrown, so one failed write does not stop
                // SaveConfig from trying the remaining names.
                _serverProxy.ServerSettingDB.SaveOrUpdate(new ServerSetting
                {
                    Key = GetCurrentLanguageKeyName(keyName),
                    Value = message
                });
            }
            catch (Exception ex)
            {
                mLogger.LogError(ex, "Error when LoadMessageFromSetting");
            }
        }

        private string GetCurrentLanguageKeyName(string keyName)
        {
            // The key is the setting name, an underscore, then the current language code. For
            // example, name K with code de gives K_de, so each language stores its own set of
            // names.
            return string.Format("{0}_{1}", keyName, LanguageService.CurrentLanguageCode);
        }
    }
}
