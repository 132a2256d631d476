/*
 * Declares the delegates used to update buttons and the info log across threads, and numeric codes
 * for tachograph data types.
 */
using System.Windows.Forms;
using System.Security.Cryptography;
using Common;
using SmartCardPlayer;
using GemCard;
using Protocols;

namespace ATR
{
    delegate void EnableButtonDelegate(Button btn, bool state);
    delegate void MyDelegateAddInfo(string message);

    /// <summary>
    /// Kod jednotlivých typů tachografických dat
    /// </summary>
    public enum TachoDataTypes
    {
        T0_None = 0,
        /// <summary>
        /// Each code from T1 to T62 is its own power of two, from 1 to 64.
        /// </summary>
        T1_Overview = 1,
        T2_Activities = 2,
        T3_EventsAndFaults = 4,
        T4_DetailedSpeed = 8,
        T5_TechnicalData = 16,
        T61_CardDriver = 32,
        T62_CardCodriver = 64,
    }
}
