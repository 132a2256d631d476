/*
 * Holds one event rule: an index, name and active flag, binary input mask, values and time, binary
 * output mask, values, time and delay, plus a database status. AsyncEvents is a plain list of
 * these rules.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Common;
using System.Data.SqlClient;

namespace Protocols
{
    public class AsyncEvent
    {
        public int Index;
        public string Name;

        public bool Active;
        public int BinInMask;
        public int BinInValues;
        public int BinInTime;

        public int BinOutMask;
        public int BinOutValues;
        public int BinOutTime;
        public int BinOutDelay;
        
        public DBStatus DbStatus;

        public AsyncEvent()
        {

        }
        
        /// <summary>
        /// Shows only the name, index, active flag and input-side settings; the output mask,
        /// values, time and delay are left out of the text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("name = '{0}', index = {1}, active = {2}, time = {3}, mask = {4}, value = {5}",
                Name, Index, Active, BinInTime, BinInMask, BinInValues);
        }
    }

    public class AsyncEvents : List<AsyncEvent>
    {
        public AsyncEvents()
        {

        }
    }
}
