namespace ATR.Properties
{
    /// <summary>
    /// The program's images (Properties/Resources.resx); the art is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("ATR.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Icon DrabeVia_Spedition_ATR => (global::System.Drawing.Icon)ResourceManager.GetObject("DrabeVia_Spedition_ATR");
        internal static global::System.Drawing.Bitmap Close => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Close");
        internal static global::System.Drawing.Bitmap Delete16 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Delete16");
        internal static global::System.Drawing.Bitmap Edit2 => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Edit2");
        internal static global::System.Drawing.Bitmap Add => (global::System.Drawing.Bitmap)ResourceManager.GetObject("Add");
        internal static global::System.Drawing.Bitmap QuestionMark => (global::System.Drawing.Bitmap)ResourceManager.GetObject("QuestionMark");
    }
}
