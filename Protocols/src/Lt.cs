namespace Protocols
{
    /// <summary>
    /// Message ids of the texts ProtocolAltalia99 shows (Localizer.GetString); the same texts
    /// carry these ids in the other protocols.
    /// </summary>
    public static class Lt
    {
        /// <summary>
        /// Being const, these ids are copied into each caller at compile time, so changing a value
        /// needs those callers rebuilt.
        /// </summary>
        public const int sPrikazBylVlozenDoKomunikacniFronty = 30009;
        public const int sChybaOdeslaniPrikazu = 30010;
        /// <summary>
        /// sOdesilaniPrikazuSelhalo shares 30010 with sChybaOdeslaniPrikazu, so both names show the
        /// same text.
        /// </summary>
        public const int sOdesilaniPrikazuSelhalo = 30010;
        public const int sPozadatStav = 30011;
        public const int sSmazatPametPrompt = 30017;
        public const int sSmazaniDatMJ = 30018;
        public const int sNacitaniDatZMJ = 30041;
        public const int sPozadatOStav = 30045;
        public const int sNacistPamet = 30046;
        public const int sSmazatPamet = 30049;
        public const int sKonfigurovatMJ = 30052;
        public const int sZapisKonfiguraceDoMJ = 30151;
        public const int sZapsatKonfiguraci = 30153;
        public const int sNacistZakazat = 30154;
        public const int sZapsatKonfiguraciDoMJ = 30157;
        public const int sInformaceOVozidleJsouAktualni = 30163;
        public const int sReaktivovatMJ = 30195;
        public const int sZapnoutGPRSvRoamingu = 30207;
        public const int sGprsRoamingOnPrompt = 30209;
        public const int sGprsRoamingOnInfo = 30210;
        public const int sGprsRoamingOnError = 30211;
        public const int sDeaktivovatMJ = 30250;
        public const int sDeaktivacePromptInfo = 30251;
        public const int sMjJeDeaktivovana = 30252;
        public const int sChybaDeaktivace = 30253;
        public const int sNacistData = 30254;
        public const int sNepodarilosePrikazVlozit = 30255;
        public const int sZapsanaKonfigurace = 30256;
        public const int sNepodporovanyPrikaz = 30297;
        public const int sUspatMj = 30342;
        public const int sUspatMjPrompt = 30343;
        public const int sZadanPozadavekNaUspaniMj = 30344;
        public const int sOdeslatText = 31012;
        public const int sPopisMJ = 31016;
        public const int sAktivovatTerminal = 31252;
        public const int sReAktivovatTerminal = 31253;
    }
}
