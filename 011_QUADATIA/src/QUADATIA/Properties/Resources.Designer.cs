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

        // Point column titles read by StorePoint, and the texts the point files show or write.

        internal static string pointName {
            get {
                return ResourceManager.GetString("pointName", resourceCulture);
            }
        }

        internal static string altitude_m {
            get {
                return ResourceManager.GetString("altitude_m", resourceCulture);
            }
        }

        internal static string Property_Latitude {
            get {
                return ResourceManager.GetString("Property_Latitude", resourceCulture);
            }
        }

        internal static string Property_Longitude {
            get {
                return ResourceManager.GetString("Property_Longitude", resourceCulture);
            }
        }

        internal static string Property_X_m {
            get {
                return ResourceManager.GetString("Property_X_m", resourceCulture);
            }
        }

        internal static string Property_Y_m {
            get {
                return ResourceManager.GetString("Property_Y_m", resourceCulture);
            }
        }

        internal static string Property_Slant_m {
            get {
                return ResourceManager.GetString("Property_Slant_m", resourceCulture);
            }
        }

        internal static string Property_WGS84_B {
            get {
                return ResourceManager.GetString("Property_WGS84_B", resourceCulture);
            }
        }

        internal static string Property_WGS84_L {
            get {
                return ResourceManager.GetString("Property_WGS84_L", resourceCulture);
            }
        }

        internal static string Property_WGS84_H_m {
            get {
                return ResourceManager.GetString("Property_WGS84_H_m", resourceCulture);
            }
        }

        internal static string Property_HrmsAlongXaxes_m {
            get {
                return ResourceManager.GetString("Property_HrmsAlongXaxes_m", resourceCulture);
            }
        }

        internal static string Property_HrmsAlongYaxes_m {
            get {
                return ResourceManager.GetString("Property_HrmsAlongYaxes_m", resourceCulture);
            }
        }

        internal static string Property_RMSofPosition_m {
            get {
                return ResourceManager.GetString("Property_RMSofPosition_m", resourceCulture);
            }
        }

        internal static string Property_SolutionStatus {
            get {
                return ResourceManager.GetString("Property_SolutionStatus", resourceCulture);
            }
        }

        internal static string Property_StoreTime {
            get {
                return ResourceManager.GetString("Property_StoreTime", resourceCulture);
            }
        }

        internal static string Property_StoreTime_CPU {
            get {
                return ResourceManager.GetString("Property_StoreTime_CPU", resourceCulture);
            }
        }

        internal static string Property_Description {
            get {
                return ResourceManager.GetString("Property_Description", resourceCulture);
            }
        }

        internal static string Property_Station {
            get {
                return ResourceManager.GetString("Property_Station", resourceCulture);
            }
        }

        internal static string Property_Correction_age_s {
            get {
                return ResourceManager.GetString("Property_Correction_age_s", resourceCulture);
            }
        }

        internal static string Property_Number_SVSUsed {
            get {
                return ResourceManager.GetString("Property_Number_SVSUsed", resourceCulture);
            }
        }

        internal static string Property_PDOP {
            get {
                return ResourceManager.GetString("Property_PDOP", resourceCulture);
            }
        }

        internal static string Property_Averagingtimes {
            get {
                return ResourceManager.GetString("Property_Averagingtimes", resourceCulture);
            }
        }

        internal static string Property_SharedSVs {
            get {
                return ResourceManager.GetString("Property_SharedSVs", resourceCulture);
            }
        }

        internal static string Property_offset_m {
            get {
                return ResourceManager.GetString("Property_offset_m", resourceCulture);
            }
        }

        internal static string FillDigCsvHeader() {
            return ResourceManager.GetString("FillDigCsvHeader", resourceCulture);
        }

        // The obfuscated names the code calls: plain resources whose texts are those names.
        internal static string XUMZTjgv3() {
            return ResourceManager.GetString("XUMZTjgv3", resourceCulture);
        }

        internal static string hKBE9FWyL() {
            return ResourceManager.GetString("hKBE9FWyL", resourceCulture);
        }

        internal static string lxDhHbfIE() {
            return ResourceManager.GetString("lxDhHbfIE", resourceCulture);
        }
    }
}
