namespace obvelin.Properties
{


    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings GetInstance()
        {
            return defaultInstance;
        }

        /// <summary>
        /// Where the update check downloads the version file from.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.obvelin.hu/Download/Date.txt")]
        public string UpdateUrl
        {
            get
            {
                return ((string)(this["UpdateUrl"]));
            }
        }
    }
}
