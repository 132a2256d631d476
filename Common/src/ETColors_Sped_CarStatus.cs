/*
 * Builds the default Sped_CarStatus color set of nine entries, each with black text and its own
 * background and message id, then calls Load to replace those colors with any the current user has
 * saved. Each entry's position is its id_order, so inserting an entry shifts the stored colors of
 * every entry after it.
 */
using System.Drawing;

using static Common.CommonObjects;

namespace Common
{
    public class ETColors_Sped_CarStatus : ETColors
    {
        public ETColors_Sped_CarStatus(DB_CP DBCP) : base(DBCP, "Sped_CarStatus")
        {
            Add(new ETColor(Color.Black, Color.FromArgb(16777215), 10384));
            Add(new ETColor(Color.Black, Color.FromArgb(24831), 10352));
            Add(new ETColor(Color.Black, Color.FromArgb(16744703), 10357));
            Add(new ETColor(Color.Black, Color.FromArgb(16744703), 10358));
            Add(new ETColor(Color.Black, Color.FromArgb(12632256), 10354));
            Add(new ETColor(Color.Black, Color.FromArgb(16760928), 10355));
            Add(new ETColor(Color.Black, Color.FromArgb(65535), 10353));
            Add(new ETColor(Color.Black, Color.FromArgb(12648447), 10359));
            Add(new ETColor(Color.Black, Color.FromArgb(13696976), 10360));
            Load();
        }
    }
}
