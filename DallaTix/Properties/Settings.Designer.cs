namespace DallaTix.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("www.usr.cn")]
        public string SEARCH_PACKAGE_CONTENT {
            get {
                return ((string)(this["SEARCH_PACKAGE_CONTENT"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255.255.255.255")]
        public string SEARCH_PACKAGE_ADDRESS {
            get {
                return ((string)(this["SEARCH_PACKAGE_ADDRESS"]));
            }
            set {
                this["SEARCH_PACKAGE_ADDRESS"] = value;
            }
        }
        
        [global::System.Configuration.DefaultSettingValueAttribute("48899")]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public int SEARCH_PACKAGE_PORT {
            get {
                return ((int)(this["SEARCH_PACKAGE_PORT"]));
            }
        }
    }
}
