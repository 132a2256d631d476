namespace Protocols.Properties {
    /// <summary>
    ///   Trida zdroju pro vyhledavani lokalizovanych retezcu atd.
    /// </summary>
    // Trida je vygenerovana automaticky programem StronglyTypedResourceBuilder
    // pomoci aplikace ResGen nebo Visual Studio.
    // K doplneni nebo odebrani clenu upravte soubor .ResX a znovu spustte ResGen s volbou /str nebo znovu sestavte projekt.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   VrĂĄtĂ­ v bufferu uloĹženou instanci tĹ™Ă­dy ResourceManager pouĹľĂ­vanou touto tĹ™Ă­dou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Protocols.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   PĹ™episuje vlastnost CurrentUICulture aktuĂĄlnĂ­ho vlĂĄkna pro vyhledĂĄvĂĄnĂ­ 
        ///   prostĹ™ednictvĂ­m tĂ©to tĹ™Ă­dy s pĹ™epsĂĄnĂ­m.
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
    }
}
