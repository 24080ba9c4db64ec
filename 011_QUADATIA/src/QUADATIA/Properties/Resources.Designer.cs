namespace QUADATIA.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("QUADATIA.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 反棱镜:.
        /// </summary>
        internal static string ReflectorlessLabel() {
            return ResourceManager.GetString("反棱镜:", resourceCulture);
        }
        
        internal static string ResourceText02() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText03() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText04() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText05() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText06() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText07() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText08() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText09() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText10() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText11() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText12() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText13() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText14() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText15() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText16() {
            return ResourceManager.GetString("", resourceCulture);
        }

        internal static string ResourceText17() {
            return ResourceManager.GetString("", resourceCulture);
        }

        internal static string ResourceText18() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText19() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText20() {
            return ResourceManager.GetString("", resourceCulture);
        }

        internal static string ResourceText21() {
            return ResourceManager.GetString("", resourceCulture);
        }

        internal static string ResourceText22() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText23() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText24() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText25() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText26() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText27() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText28() {
            return ResourceManager.GetString("", resourceCulture);
        }

        internal static string ResourceText29() {
            return ResourceManager.GetString("", resourceCulture);
        }

        internal static string ResourceText30() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText31() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText32() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText33() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText34() {
            return ResourceManager.GetString("", resourceCulture);
        }
        
        internal static string ResourceText35() {
            return ResourceManager.GetString("", resourceCulture);
        }
    }
}
