/*
 * Builds the form's default parameter set. LoadDefaults replaces m_BBPs with a new BBParams built
 * on m_DBCP, then appends one BBParam per parameter slot, each tied to m_IdMj. Every entry carries
 * a parameter name, a group string (PHONE, IP, MISC or MJ), a zero-based index, a default value as
 * text, and an empty final string. A name that holds several values repeats with consecutive
 * indices, so the 16 phone slots, the 8 IP slots and the two six-element time lists each appear as
 * a run of entries. In all, 123 entries are added in a fixed order, and the method reads nothing
 * beyond the form's own fields.
 */
using System.Windows.Forms;

namespace Protocols
{
	public partial class AltaliaMU_28 : System.Windows.Forms.Form
	{
		/// <summary>
		/// m_DBCP and m_IdMj must already hold their values before this runs, because both are
		/// passed to the collection and to every entry. A second call builds a fresh collection
		/// rather than merging into the existing one.
		/// </summary>
		private void LoadDefaults()
		{
			// Assigning a new collection here, before any Add, is what makes the method a reset:
			// entries that were in a previous m_BBPs are not carried over.
			m_BBPs = new BBParams(m_DBCP);
			// Phone slots use indices 0 to 15, 16 in all, and each starts with an empty number.
			// The DAY_SMS and PHONE_FLAGS runs below cover the same sixteen indices, so slot n in
			// one list lines up with slot n in the others.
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
			// There is one DAY_SMS value per phone slot, each defaulting to "0". Adding a phone
			// slot means adding an entry at the new index in all three PHONE runs, or the lists
			// stop lining up.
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
			// PHONE_FLAGS completes the per-phone triple with "0" for every slot. It is the last
			// PHONE-group entry, so indices 0 to 15 are the full range used for that group.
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
			// MSG_TEXT is a single entry in the MJ group rather than in PHONE or MISC.
			// Single-valued parameters such as this one use index 0.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "MSG_TEXT", "MJ", 0, "", ""));
			// IP slots use indices 0 to 7, eight in all. IP_ADDRESS, IP_PORT and IP_FLAGS each
			// cover the same eight indices: the address starts empty, while the port and flags
			// start at "0".
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 0, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 1, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 2, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 3, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 4, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 5, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 6, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "IP_ADDRESS", "IP", 7, "", ""));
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
			// The three GPRS_APN entries are single values in the IP group, all with empty
			// defaults, unlike the indexed IP runs above them.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_APN", "IP", 0, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_APN_USER", "IP", 0, "", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_APN_PASSWORD", "IP", 0, "", ""));
			// From here on, most entries are single values in MISC. Numeric defaults are written
			// as decimal text, for example "3" for MODE and "60" for SLEEP_DELAY, and any new
			// numeric entry should follow the same form.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "MODE", "MISC", 0, "3", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SLEEP_DELAY", "MISC", 0, "60", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "BORDER_MODE", "MISC", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "BORDER_NAME", "MISC", 0, "", ""));
			// UTC2LOC is placed among MISC entries but uses the MJ group. The group string
			// therefore has to be read entry by entry rather than inferred from position in the
			// list.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "UTC2LOC", "MJ", 0, "1", ""));
			// The two SAVE_DATA_PERIOD entries are separate names with index 0. Their defaults
			// differ: "120" for the ON variant and "1800" for the OFF variant.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SAVE_DATA_PERIOD_ON", "MISC", 0, "120", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SAVE_DATA_PERIOD_OFF", "MISC", 0, "1800", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SEND_STATUS_MODE", "MISC", 0, "0", ""));
			// SEND_STATUS_TIME has six entries, indices 0 to 5, all "0". GPRS_TIME further down
			// has the same shape but its index 0 defaults to "10".
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SEND_STATUS_TIME", "MISC", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SEND_STATUS_TIME", "MISC", 1, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SEND_STATUS_TIME", "MISC", 2, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SEND_STATUS_TIME", "MISC", 3, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SEND_STATUS_TIME", "MISC", 4, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SEND_STATUS_TIME", "MISC", 5, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SEND_STATUS_PERIOD_NORMAL", "MISC", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SEND_STATUS_PERIOD_ALARM", "MISC", 0, "65535", ""));
			// ITEM_CFG's default is kept exactly as the decimal string shown. ITEM_CFG, BYTE_CIDLO
			// and autosend_delay all use the MJ group, not MISC.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "ITEM_CFG", "MJ", 0, "268304375", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "BYTE_CIDLO", "MJ", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "CRITICAL_BRAKING_SPEED", "MISC", 0, "8", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "CRITICAL_BRAKING_TIME", "MISC", 0, "10", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "ACCELERATOR_BOUND_1", "MISC", 0, "2", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "ACCELERATOR_BOUND_2", "MISC", 0, "50", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "ACCELERATOR_BOUND_3", "MISC", 0, "80", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_SMS_TUNNELING", "MISC", 0, "1", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_NAT_STILL_ALIVE", "MISC", 0, "0", ""));
			// autosend_delay is lower case, and the DriveQ_ names below are mixed case. Names are
			// passed exactly as written, so any lookup by name has to use the same spelling.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "autosend_delay", "MJ", 0, "3", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TYPE", "MISC", 0, "2", ""));
			// GPRS_TIME runs from index 0 to 5. Only index 0 differs from the rest, with "10"
			// against "0" for indices 1 to 5.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME", "MISC", 0, "10", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME", "MISC", 1, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME", "MISC", 2, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME", "MISC", 3, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME", "MISC", 4, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME", "MISC", 5, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME_MASK", "MISC", 0, "0", ""));
			// GPRS_TIME_FROM and GPRS_TIME_LENGTH are stand-alone MISC entries with index 0,
			// separate from the indexed GPRS_TIME run above. Their defaults are "10" and "1420".
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME_FROM", "MISC", 0, "10", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "GPRS_TIME_LENGTH", "MISC", 0, "1420", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "SEND_STATUS_NOGPS_DELAY", "MISC", 0, "120", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "ALARM_NOGPS_DELAY", "MISC", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "BIN_IN_XOR", "MISC", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "FUEL_FLAGS", "MISC", 0, "0", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "MOTOR_FLAGS", "MISC", 0, "1", ""));
			// The DriveQ_ entries close the list. Their revolution defaults are "1100" for the
			// minimum and "1500" for both the economic maximum and DriveQ_MaxRevolutions.
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DriveQ_SaveInterval", "MISC", 0, "10", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DriveQ_EconomicRevolutionsMin", "MISC", 0, "1100", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DriveQ_EconomicRevolutionsMax", "MISC", 0, "1500", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DriveQ_MaxSpeed", "MISC", 0, "87", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DriveQ_MaxRevolutions", "MISC", 0, "1500", ""));
			m_BBPs.Add(new BBParam(m_DBCP, m_IdMj, "DriveQ_MaxGear", "MISC", 0, "12", ""));
		}
	}
}
