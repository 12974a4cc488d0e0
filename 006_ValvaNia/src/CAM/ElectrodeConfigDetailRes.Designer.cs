namespace ValvaNia.CAM {
    /// <summary>
    ///   ClassНсЙЙЪЧвЛИіЫјв§зЪдДРржИУќЕШЕШЕШЕШЕФЧПРраЭ (ans ЙЄОпВЛЛсАяжњ)ЁЃ
    /// </summary>
    // ДЋЕнбЯИёЧПРраЭЗЛаЭЙЄОпЪфГіЭСРау ResGen
    // ЭЈЙ§д­ДЪМгШыЛђгЩ Visual Studio ЕФ ResGen BL ЬсЩ§ГЬађАОЁЊЁЊдкФФвЛИіПЂЩшжУжаЙЏЬцЁЃ
    // ЪЧЮЊСЫФмМЯајМгдиШежО
    // ЛђЦфДњДЫРрЗЂЩњБфЛЏЃЌРпМ­ФЃПщЁЊЁЊЕШЕШЮЊ VS еЯШЁЃ
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ElectrodeConfigDetailRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ElectrodeConfigDetailRes() {
        }
        
        /// <summary>
        ///   ЗЕЛизЛДцЕФ ResourceManager ЪЕР§ЁЃ
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.CAM.ElectrodeConfigDetailRes", typeof(ElectrodeConfigDetailRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   гУгкжиДЋО­Й§РраЭЗИЕФЕБЧАЯпГЬжаЗЕЛиЯпГЬЕФ CultureInfoЁЃ
        /// </summary>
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
        ///   б­ев({0})ЕФБОЕиЛЏзжЗћДЎЁЃ
        /// </summary>
        internal static string Configuration_Detail {
            get {
                return ResourceManager.GetString("Configuration_Detail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   бЁдёЗНАИ:
        /// </summary>
        internal static string Scheme {
            get {
                return ResourceManager.GetString("Scheme", resourceCulture);
            }
        }
        
        /// <summary>
        ///   вбФЌШЯЕчМЋРраЭЗНАИ
        /// </summary>
        internal static string Scheme_Temple {
            get {
                return ResourceManager.GetString("Scheme_Temple", resourceCulture);
            }
        }
    }
}
