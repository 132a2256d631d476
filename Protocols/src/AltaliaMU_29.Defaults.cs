/*
 * Fills the form's m_BBPs collection with a fixed table of named default settings for the current
 * m_IdMj. LoadDefaults builds a fresh BBParams bound to m_DBCP. It then adds one BBParam per
 * setting, each carrying the same m_DBCP and m_IdMj, a name, a group string, an index and a
 * default value held as text. Settings that come in numbered slots are added as runs of one name
 * with rising indexes, so a slot is identified by its name and index together.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Net.Sockets;

using static Common.CommonObjects;

namespace Protocols
{
	public partial class AltaliaMU_29 : Form
	{
		/// <summary>
		/// Rebuilds the default table from scratch on each call. Nothing here reads the existing
		/// values, and whatever m_BBPs held before is replaced rather than merged, so a caller that
		/// needs earlier entries must read them before calling this.
		/// </summary>
		private void LoadDefaults()
		{
			// The new collection receives m_DBCP, and every entry below receives the same m_DBCP
			// and m_IdMj, so both fields must already be set when this runs.
			m_BBPs = new BBParams(m_DBCP);
			// Sixteen PHONE_NUMBER slots, indexes 0 to 15, each with an empty default. The DAY_SMS
			// and PHONE_FLAGS runs that follow use the same 0 to 15 range in the PHONE group, so
			// the three runs share index n.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 0, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 1, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 2, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 3, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 4, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 5, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 6, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 7, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 8, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 9, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 10, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 11, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 12, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 13, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 14, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_NUMBER", "PHONE", 15, "", ""));
			// Each DAY_SMS slot defaults to "0" rather than empty; numeric settings throughout
			// this method are passed as decimal strings.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 1, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 2, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 3, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 4, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 5, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 6, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 7, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 8, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 9, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 10, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 11, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 12, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 13, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 14, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DAY_SMS", "PHONE", 15, "0", ""));
			// Adding or removing a phone slot means changing all three PHONE runs together, or
			// their index ranges stop matching.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 1, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 2, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 3, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 4, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 5, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 6, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 7, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 8, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 9, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 10, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 11, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 12, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 13, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 14, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "PHONE_FLAGS", "PHONE", 15, "0", ""));
			// MSG_TEXT is a single index-0 entry in the MJ group. MJ is also used further down for
			// UTC2LOC, ITEM_CFG, ITEM_CFG_HI, BYTE_CIDLO and autosend_delay, mixed in with MISC
			// entries, so the group is set per entry and not by position in this list.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "MSG_TEXT", "MJ", 0, "", ""));
			// Eight IP_ADDRESS slots, indexes 0 to 7, in the IP group. IP_PORT and IP_FLAGS repeat
			// the same 0 to 7 range, so an address, its port and its flags share an index.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 0, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 1, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 2, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 3, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 4, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 5, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 6, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 7, "", ""));
			// Port slots default to "0", while the address slots above default to empty.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_PORT", "IP", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_PORT", "IP", 1, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_PORT", "IP", 2, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_PORT", "IP", 3, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_PORT", "IP", 4, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_PORT", "IP", 5, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_PORT", "IP", 6, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_PORT", "IP", 7, "0", ""));	
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_FLAGS", "IP", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_FLAGS", "IP", 1, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_FLAGS", "IP", 2, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_FLAGS", "IP", 3, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_FLAGS", "IP", 4, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_FLAGS", "IP", 5, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_FLAGS", "IP", 6, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_FLAGS", "IP", 7, "0", ""));
			
			// The three GPRS_APN entries are in the IP group but are single index-0 entries, not
			// part of the eight-slot runs above.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_APN", "IP", 0, "", ""));
            m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_APN_USER", "IP", 0, "", ""));
            m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_APN_PASSWORD", "IP", 0, "", ""));

            // Single-value settings start here; each uses index 0 and the default string shown.
            m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "MODE", "MISC", 0, "3", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SLEEP_DELAY", "MISC", 0, "60", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "BORDER_MODE", "MISC", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "BORDER_NAME", "MISC", 0, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "UTC2LOC", "MJ", 0, "1", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SAVE_DATA_PERIOD_ON", "MISC", 0, "120", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SAVE_DATA_PERIOD_OFF", "MISC", 0, "1800", ""));

			// ITEM_CFG and ITEM_CFG_HI are separate entries with separate decimal-string defaults,
			// so changing one leaves the other as it is.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "ITEM_CFG", "MJ", 0, "268304375", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "ITEM_CFG_HI", "MJ", 0, "63", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "BYTE_CIDLO", "MJ", 0, "0", ""));

			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "CRITICAL_BRAKING_SPEED", "MISC", 0, "8", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "CRITICAL_BRAKING_TIME", "MISC", 0, "10", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "ACCELERATOR_BOUND_1", "MISC", 0, "2", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "ACCELERATOR_BOUND_2", "MISC", 0, "50", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "ACCELERATOR_BOUND_3", "MISC", 0, "80", ""));
			// Names from here on mix upper and lower case. They are passed exactly as written, so
			// changing the case produces a different name string.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Brake_detect_interval_lo", "MISC", 0, "10", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Brake_detect_interval_hi", "MISC", 0, "20", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Accelerator_detect_interval_lo", "MISC", 0, "10", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Accelerator_detect_interval_hi", "MISC", 0, "50", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Speed_stability_constant", "MISC", 0, "3", ""));

			// GPRS_SMS_TUNNELING and GPRS_NAT_STILL_ALIVE are in MISC, while autosend_delay beside
			// them is in MJ.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_SMS_TUNNELING", "MISC", 0, "1", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_NAT_STILL_ALIVE", "MISC", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "autosend_delay", "MJ", 0, "3", ""));

			// GPRS_TYPE is a single entry. The GPRS_TIME run after it has six slots, indexes 0 to
			// 5: only index 0 defaults to "10", and indexes 1 to 5 default to "0".
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TYPE", "MISC", 0, "2", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME", "MISC", 0, "10", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME", "MISC", 1, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME", "MISC", 2, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME", "MISC", 3, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME", "MISC", 4, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME", "MISC", 5, "0", ""));
			// GPRS_TIME_MASK, GPRS_TIME_FROM and GPRS_TIME_LENGTH are single index-0 entries kept
			// separate from the GPRS_TIME run, so their defaults do not follow the run's values.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME_MASK", "MISC", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME_FROM", "MISC", 0, "10", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME_LENGTH", "MISC", 0, "1420", ""));

			// BIN_IN_XOR is a lone MISC entry at index 0 with default "0".
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "BIN_IN_XOR", "MISC", 0, "0", ""));

			// FUEL_FLAGS and MOTOR_FLAGS are separate MISC entries: FUEL_FLAGS defaults to "0" and
			// MOTOR_FLAGS to "1".
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "FUEL_FLAGS", "MISC", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "MOTOR_FLAGS", "MISC", 0, "1", ""));

			// The remaining settings, down to the end of the method, are all single index-0
			// entries in the MISC group, each with a numeric default given as text.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DriveQ_SaveInterval", "MISC", 0, "10", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DriveQ_EconomicRevolutionsMin", "MISC", 0, "1100", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DriveQ_EconomicRevolutionsMax", "MISC", 0, "1500", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DriveQ_MaxSpeed", "MISC", 0, "87", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DriveQ_MaxRevolutions", "MISC", 0, "1500", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DriveQ_MaxGear", "MISC", 0, "12", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Engine_Thrust_Min", "MISC", 0, "25", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Tab1d_interval_accelerator", "MISC", 0, "1800", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Tab1d_item_accelerator", "MISC", 0, "11", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Tab1d_interval_brake", "MISC", 0, "1800", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Tab1d_item_brake", "MISC", 0, "6", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Tab1d_interval_slowdown", "MISC", 0, "1800", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Tab1d_item_slowdown", "MISC", 0, "21", ""));
			// Tab2d_rows and Tab2d_columns both default to "7" but are independent entries, as are
			// Tab2d_revolutions_begin and Tab2d_revolutions_step below, so changing one value
			// leaves the others at their defaults.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Tab2d_rows", "MISC", 0, "7", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Tab2d_columns", "MISC", 0, "7", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Tab2d_revolutions_begin", "MISC", 0, "600", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "Tab2d_revolutions_step", "MISC", 0, "200", ""));
		}
	}
}
