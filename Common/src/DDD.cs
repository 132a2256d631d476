/*
 * Parses binary tachograph download data into object trees and turns the numeric codes inside them
 * into readable text. CDtFile reads a stream of two-byte big-endian section tags and hands each
 * section to its record constructor; a driver-card tag instead hands the whole array to
 * CDtFileDriverCard, which walks its own tag-length blocks. Every record constructor reads through
 * the shared static readers (GetByte, GetBytes, GetNumber, GetString and the date helpers), which
 * move a cursor passed by reference, so fields must be read in exactly their stored order. The
 * Decode helpers map codes to Czech, Slovak or English text by Windows language ID, and ToWorks
 * turns card activity changes into a DtWorks list.
 */
using static Common.CommonObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Common
{
	/// <summary>
	/// Holds no instance state. Every nested record class reads itself from a byte array at an
	/// offset the caller supplies, using the static readers declared below.
	/// </summary>
	public class DDD
	{
        /// <summary>
        /// English shortcut: the same as passing language 1033.
        /// </summary>
        static string NationDecode(byte NationNumeric)
        {
            return NationDecode(NationNumeric, 1033);
        }

        /// <summary>
        /// Only 1029 selects the Czech table; every other ID falls to the English table, Slovak
        /// 1051 included. Codes 1–51 and 253–255 have country names and 0 gives N/A. Every other
        /// byte gives RFU, for example 52 or 200.
        /// </summary>
        static string NationDecode(byte NationNumeric, int IdLang)
        {
            switch (IdLang)
            {
                case 1029: // cs-CZ
                    switch (NationNumeric)
                    {
                        case 0: return "N/A";
                        case 1: return "Rakousko";
                        case 2: return "Albánie";
                        case 3: return "Andora";
                        case 4: return "Arménie";
                        case 5: return "Azerbajdžán";
                        case 6: return "Belgie";
                        case 7: return "Bulharsko";
                        case 8: return "Bosna a Hercegovina";
                        case 9: return "Bělorusko";
                        case 10: return "Švýcarsko";
                        case 11: return "Kypr";
                        case 12: return "Česká republika";
                        case 13: return "Německo";
                        case 14: return "Dánsko";
                        case 15: return "Španělsko";
                        case 16: return "Estonsko";
                        case 17: return "Francie";
                        case 18: return "Finsko";
                        case 19: return "Lichtenštejnsko";
                        case 20: return "Faerské ostrovy";
                        case 21: return "Velká Británie";
                        case 22: return "Gruzie";
                        case 23: return "Řecko";
                        case 24: return "Maďarsko";
                        case 25: return "Chorvatsko";
                        case 26: return "Itálie";
                        case 27: return "Irsko";
                        case 28: return "Island";
                        case 29: return "Kazachstán";
                        case 30: return "Lucembursko";
                        case 31: return "Litva";
                        case 32: return "Lotyšsko";
                        case 33: return "Malta";
                        case 34: return "Monako";
                        case 35: return "Moldávie";
                        case 36: return "Makedonie";
                        case 37: return "Norsko";
                        case 38: return "Nizozemí";
                        case 39: return "Portugalsko";
                        case 40: return "Polsko";
                        case 41: return "Rumunsko";
                        case 42: return "San Marino";
                        case 43: return "Rusko";
                        case 44: return "Švédsko";
                        case 45: return "Slovensko";
                        case 46: return "Slovinsko";
                        case 47: return "Turkmenistán";
                        case 48: return "Turecko";
                        case 49: return "Ukrajina";
                        case 50: return "Vatikán";
                        case 51: return "Jugoslávie";
                        case 253: return "Evropské společenství";
                        case 254: return "Zbytek Evropy";
                        case 255: return "Zbytek světa";
                        default: return "RFU";
                    }
                default: // en-US (1033)
                    switch (NationNumeric)
                    {
                        case 0: return "N/A";
                        case 1: return "Austria";
                        case 2: return "Albania";
                        case 3: return "Andorra";
                        case 4: return "Armenia";
                        case 5: return "Azerbaijan";
                        case 6: return "Belgium";
                        case 7: return "Bulgaria";
                        case 8: return "Bosnia and Herzegovina";
                        case 9: return "Belarus";
                        case 10: return "Switzerland";
                        case 11: return "Cyprus";
                        case 12: return "Czech Republic";
                        case 13: return "Germany";
                        case 14: return "Denmark";
                        case 15: return "Spain";
                        case 16: return "Estonia";
                        case 17: return "France";
                        case 18: return "Finland";
                        case 19: return "Liechtenstein";
                        case 20: return "Faeroe Islands";
                        case 21: return "United Kingdom";
                        case 22: return "Georgia";
                        case 23: return "Greece";
                        case 24: return "Hungary";
                        case 25: return "Croatia";
                        case 26: return "Italy";
                        case 27: return "Ireland";
                        case 28: return "Iceland";
                        case 29: return "Kazakhstan";
                        case 30: return "Luxembourg";
                        case 31: return "Lithuania";
                        case 32: return "Latvia";
                        case 33: return "Malta";
                        case 34: return "Monaco";
                        case 35: return "Republic of Moldova";
                        case 36: return "Macedonia";
                        case 37: return "Norway";
                        case 38: return "Netherlands";
                        case 39: return "Portugal";
                        case 40: return "Poland";
                        case 41: return "Romania";
                        case 42: return "San Marino";
                        case 43: return "Russian Federation";
                        case 44: return "Sweden";
                        case 45: return "Slovakia";
                        case 46: return "Slovenia";
                        case 47: return "Turkmenistan";
                        case 48: return "Turkey";
                        case 49: return "Ukraine";
                        case 50: return "Vatican City";
                        case 51: return "Yugoslavia";
                        case 253: return "European Community";
                        case 254: return "Rest of Europe";
                        case 255: return "Rest of the world";
                        default: return "RFU";
                    }
            }
        }

        /// <summary>
        /// There is no language parameter. Codes 1–17 return a region name, and anything else,
        /// including 0, returns N/A.
        /// </summary>
        static string RegionDecode(byte RegionNumeric)
        {
            switch (RegionNumeric)
            {
                case 1: return "Andalucía";
                case 2: return "Aragón";
                case 3: return "Asturias";
                case 4: return "Cantabria";
                case 5: return "Cataluna";
                case 6: return "Castilla-León";
                case 7: return "Castilla-La-Mancha";
                case 8: return "Valencia";
                case 9: return "Extremadura";
                case 10: return "Galicia";
                case 11: return "Baleares";
                case 12: return "Canarias";
                case 13: return "La Rioja";
                case 14: return "Madrid";
                case 15: return "Murcia";
                case 16: return "Navarra";
                case 17: return "País Vasco";
            }
            return "N/A";
        }

        /// <summary>
        /// English shortcut for the entry-type names.
        /// </summary>
        static string EntryTypeDecode(byte EntryType)
        {
            return EntryTypeDecode(EntryType, 1033);
        }

        /// <summary>
        /// Covers Czech (1029), Slovak (1051) and, for any other ID, English. Only codes 0–5 have
        /// text; 6 and above give N/A.
        /// </summary>
        static string EntryTypeDecode(byte EntryType, int IdLang)
        {
            switch (IdLang)
            {
                case 1029: // cs-CZ
                    switch (EntryType)
                    {
                        case 0: return "Začátek";
                        case 1: return "Konec";
                        case 2: return "Začátek (ručně)";
                        case 3: return "Konec (ručně)";
                        case 4: return "Začátek (VU)";
                        case 5: return "Konec (VU)";
                        default: return "N/A";
                    }
                case 1051: // sk-SK
                    switch (EntryType)
                    {
                        case 0: return "Začiatok";
                        case 1: return "Koniec";
                        case 2: return "Začiatok (ručne)";
                        case 3: return "Koniec (ručne)";
                        case 4: return "Začiatok (VU)";
                        case 5: return "Koniec (VU)";
                        default: return "N/A";
                    }
                default: // en-US (1033)
                    switch (EntryType)
                    {
                        case 0: return "Begin";
                        case 1: return "End";
                        case 2: return "Begin (manually)";
                        case 3: return "End (manually)";
                        case 4: return "Begin (VU)";
                        case 5: return "End (VU)";
                        default: return "N/A";
                    }
            }
        }

        /// <summary>
        /// English shortcut for the event or fault names.
        /// </summary>
        static string EventFaultTypeDecode(byte EventFaultType)
        {
            return EventFaultTypeDecode(EventFaultType, 1033);
        }

        /// <summary>
        /// Builds two candidate strings. Source is a group name taken from the high nibble, and
        /// Event is an exact name for the whole byte. The exact name wins when one exists.
        /// </summary>
        static string EventFaultTypeDecode(byte EventFaultType, int IdLang)
        {
            string Source = string.Empty;
            string Event = string.Empty;

            switch (IdLang)
            {
                case 1029: // cs-CZ
                    // The high nibble selects the group: 0–4 are named groups, 5–7 are RFU and
                    // 8–15 are manufacturer specific. For example, 0x36 >> 4 = 3 gives the
                    // equipment-fault group name.
                    switch (EventFaultType >> 4)
                    {
                        case 0: Source = "Obecné události"; break;
                        case 1: Source = "Bezpečnostní událost - pokus o narušení celku ve vozidle"; break;
                        case 2: Source = "Událost narušení senzoru"; break;
                        case 3: Source = "Selhání zařízení"; break;
                        case 4: Source = "Závada karty"; break;
                        case 5:
                        case 6:
                        case 7: Source = "RFU"; break;
                        default: Source = "Specifikováno výrobcem"; break;
                    }

                    // Only the listed bytes set Event. Any other byte, 0x00 and 0x36 among them,
                    // leaves Event empty so that the group name is returned.
                    switch (EventFaultType)
                    {
                        case 0x01: Event = "Vložení neplatné karty"; break;
                        case 0x02: Event = "Konflikt karet"; break;
                        case 0x03: Event = "Doba překrytí"; break;
                        case 0x04: Event = "Jízda bez náležité karty"; break;
                        case 0x05: Event = "Vložení karty během řízení"; break;
                        case 0x06: Event = "Relace poslední karty nebyla řádně ukončena"; break;
                        case 0x07: Event = "Překročení povolené rychlosti"; break;
                        case 0x08: Event = "Přerušení napájení"; break;
                        case 0x09: Event = "Chyba pohybu"; break;
                        case 0x11: Event = "Selhání ověření pohybového senzoru"; break;
                        case 0x12: Event = "Selhání ověření karty tachografu"; break;
                        case 0x13: Event = "Neoprávněná výměna snímače pohybu"; break;
                        case 0x14: Event = "Chyba integrity dat karty"; break;
                        case 0x15: Event = "Uložená uživatelská chyba integrity dat"; break;
                        case 0x16: Event = "Interní chyba přenosu dat"; break;
                        case 0x17: Event = "Neoprávněné otevření pouzdra"; break;
                        case 0x18: Event = "Sabotáž přístroje"; break;
                        case 0x21: Event = "Selhání ověření"; break;
                        case 0x22: Event = "Uložená chyba integrity dat"; break;
                        case 0x23: Event = "Interní chyba přenosu dat"; break;
                        case 0x24: Event = "Neoprávněné otevření pouzdra"; break;
                        case 0x25: Event = "Sabotáž přístroje"; break;
                        case 0x31: Event = "Interní chyba přístroje"; break;
                        case 0x32: Event = "Porucha tiskárny"; break;
                        case 0x33: Event = "Chyba zobrazení"; break;
                        case 0x34: Event = "Chyba stahování"; break;
                        case 0x35: Event = "Porucha snímače"; break;
                    }
                    break;
                case 1051: // sk-SK
                    // Same nibble grouping as the Czech branch, with Slovak text.
                    switch (EventFaultType >> 4)
                    {
                        case 0: Source = "Všeobecné udalosti"; break;
                        case 1: Source = "Bezpečnostná udalosť - pokus o narušenie celku vo vozidle"; break;
                        case 2: Source = "Udalosť narušenie senzora"; break;
                        case 3: Source = "Zlyhanie zariadenia"; break;
                        case 4: Source = "Porucha karty"; break;
                        case 5:
                        case 6:
                        case 7: Source = "RFU"; break;
                        default: Source = "Špecifikované výrobcom"; break;
                    }

                    switch (EventFaultType)
                    {
                        case 0x01: Event = "Vloženie neplatnej karty"; break;
                        case 0x02: Event = "Konflikt kariet"; break;
                        case 0x03: Event = "Doba prekrytia"; break;
                        case 0x04: Event = "Jazda bez príslušnej karty"; break;
                        case 0x05: Event = "Vloženie karty počas vedenia"; break;
                        case 0x06: Event = "Relácia poslednej karty nebola riadne ukončená"; break;
                        case 0x07: Event = "Prekročenie povolenej rýchlosti"; break;
                        case 0x08: Event = "Prerušenie napájania"; break;
                        case 0x09: Event = "Chyba pohybu"; break;
                        case 0x11: Event = "Zlyhanie overenie pohybového senzora"; break;
                        case 0x12: Event = "Zlyhanie overenie karty tachografu"; break;
                        case 0x13: Event = "Neoprávnená výmena snímača pohybu"; break;
                        case 0x14: Event = "Chyba integrity dát karty"; break;
                        case 0x15: Event = "Uložená užívateľská chyba integrity dát"; break;
                        case 0x16: Event = "Interná chyba prenosu dát"; break;
                        case 0x17: Event = "Neoprávnené otvorenie puzdra"; break;
                        case 0x18: Event = "Sabotáž prístroje"; break;
                        case 0x21: Event = "Zlyhanie overenia"; break;
                        case 0x22: Event = "Uložená chyba integrity dát"; break;
                        case 0x23: Event = "Interná chyba prenosu dát"; break;
                        case 0x24: Event = "Neoprávnené otvorenie puzdra"; break;
                        case 0x25: Event = "Sabotáž přístroje"; break;
                        case 0x31: Event = "Interná chyba prístroja"; break;
                        case 0x32: Event = "Porucha tlačiarne"; break;
                        case 0x33: Event = "Chyba zobrazenia"; break;
                        case 0x34: Event = "Chyba sťahovania"; break;
                        case 0x35: Event = "Porucha snímača"; break;
                    }
                    break;
                default: // en-US (1033)
                    // Same nibble grouping for English, and also the branch for any language ID
                    // other than 1029 and 1051.
                    switch (EventFaultType >> 4)
                    {
                        case 0: Source = "General events"; break;
                        case 1: Source = "Vehicle unit related security breach attempt events"; break;
                        case 2: Source = "Sensor related security breach attempt events"; break;
                        case 3: Source = "Recording equipment faults"; break;
                        case 4: Source = "Card faults"; break;
                        case 5:
                        case 6:
                        case 7: Source = "RFU"; break;
                        default: Source = "Manufacturer specific"; break;
                    }

                    switch (EventFaultType)
                    {
                        case 0x01: Event = "Insertion of a non-valid card"; break;
                        case 0x02: Event = "Card conflict"; break;
                        case 0x03: Event = "Time overlap"; break;
                        case 0x04: Event = "Driving without an appropriate card"; break;
                        case 0x05: Event = "Card insertion while driving"; break;
                        case 0x06: Event = "Last card session not correctly closed"; break;
                        case 0x07: Event = "Over speeding"; break;
                        case 0x08: Event = "Power supply interruption"; break;
                        case 0x09: Event = "Motion data error"; break;
                        case 0x11: Event = "Motion sensor authentication failure"; break;
                        case 0x12: Event = "Tachograph card authentication failure"; break;
                        case 0x13: Event = "Unauthorised change of motion sensor"; break;
                        case 0x14: Event = "Card data input integrity error"; break;
                        case 0x15: Event = "Stored user data integrity error"; break;
                        case 0x16: Event = "Internal data transfer error"; break;
                        case 0x17: Event = "Unauthorised case opening"; break;
                        case 0x18: Event = "Hardware sabotage"; break;
                        case 0x21: Event = "Authentication failure"; break;
                        case 0x22: Event = "Stored data integrity error"; break;
                        case 0x23: Event = "Internal data transfer error"; break;
                        case 0x24: Event = "Unauthorised case opening"; break;
                        case 0x25: Event = "Hardware sabotage"; break;
                        case 0x31: Event = "VU internal fault"; break;
                        case 0x32: Event = "Printer fault"; break;
                        case 0x33: Event = "Display fault"; break;
                        case 0x34: Event = "Downloading fault"; break;
                        case 0x35: Event = "Sensor fault"; break;
                    }
                    break;
            }
            // Example: 0x12 matches an exact name and returns it. 0x8A has no exact name, and its
            // high nibble 8 gives "Manufacturer specific".
            return Event.Length > 0 ? Event : Source;
        }

        /// <summary>
        /// English shortcut for the record-purpose names.
        /// </summary>
        static string EventFaultRecordPurposeDecode(byte EventFaultRecordPurpose)
        {
            return EventFaultRecordPurposeDecode(EventFaultRecordPurpose, 1033);
        }

        /// <summary>
        /// Values 0–7 have text. In the default branch, 8–127 give RFU and 128–255 give the
        /// manufacturer-specific text, so 127 → RFU and 128 → manufacturer specific.
        /// </summary>
        static string EventFaultRecordPurposeDecode(byte EventFaultRecordPurpose, int IdLang)
        {
            switch (IdLang)
            {
                case 1029: // cs-CZ
                    switch (EventFaultRecordPurpose)
                    {
                        case 0: return "jedna z posledních 10 (nebo poslední) událost nebo porucha";
                        case 1: return "nejdelší událost pro jeden z posledních 10 dní od jejich vzniku";
                        case 2: return "jedna z 5 nejdelších událostí za posledních 365 dnů";
                        case 3: return "poslední událost pro jeden z posledních 10 dní od jejich vzniku";
                        case 4: return "nejvážnější událost za posledních 10 dní od jejich vzniku";
                        case 5: return "jedna z 5 nejvážnějších událostí během posledních 365 dnů";
                        case 6: return "první událost nebo závada, která se vyskytla po poslední kalibraci";
                        case 7: return "aktivní / probíhající událost nebo závada";
                        default: return EventFaultRecordPurpose >= 128 ? "specifikováno výrobcem" : "RFU";
                    }
                case 1051: // sk-SK
                    switch (EventFaultRecordPurpose)
                    {
                        case 0: return "jedna z posledných 10 (alebo posledná) udalosť alebo porucha";
                        case 1: return "najdlhšia udalosť pre jeden z posledných 10 dní od ich vzniku";
                        case 2: return "jedna z 5 najdlhších udalostí za posledných 365 dní";
                        case 3: return "posledná udalosť pre jeden z posledných 10 dní od ich vzniku";
                        case 4: return "najvážnejšia udalosť za posledných 10 dní od ich vzniku";
                        case 5: return "jedna z 5 najvážnejších udalostí počas posledných 365 dní";
                        case 6: return "prvá udalosť alebo porucha, ktorá nastala po poslednej kalibrácii";
                        case 7: return "aktívna / prebiehajúca udalosť alebo porucha";
                        default: return EventFaultRecordPurpose >= 128 ? "špecifikované výrobcom" : "RFU";
                    }
                default: // en-US (1033)
                    switch (EventFaultRecordPurpose)
                    {
                        case 0: return "one of the 10 most recent (or last) events or faults";
                        case 1: return "the longest event for one of the last 10 days of occurrence";
                        case 2: return "one of the 5 longest events over the last 365 days";
                        case 3: return "the last event for one of the last 10 days of occurrence";
                        case 4: return "the most serious event for one of the last 10 days of occurrence";
                        case 5: return "one of the 5 most serious events over the last 365 days";
                        case 6: return "the first event or fault having occurred after the last calibration";
                        case 7: return "an active/on-going event or fault";
                        default: return EventFaultRecordPurpose >= 128 ? "manufacturer specific" : "RFU";
                    }
            }
        }

        /// <summary>
        /// English shortcut for the specific-condition names.
        /// </summary>
        static string SpecificConditionTypeDecode(byte SpecificConditionType)
        {
            return SpecificConditionTypeDecode(SpecificConditionType, 1033);
        }

        /// <summary>
        /// Only types 1–3 have text; 0 and 4 and above give RFU in every language.
        /// </summary>
        static string SpecificConditionTypeDecode(byte SpecificConditionType, int IdLang)
        {
            switch (IdLang)
            {
                case 1029: // cs-CZ
                    switch (SpecificConditionType)
                    {
                        case 1: return "Mimo působnost - Začátek";
                        case 2: return "Mimo působnost - Konec";
                        case 3: return "Přejezd vlakem / trajekt";
                        default: return "RFU";
                    }
                case 1051: // sk-SK
                    switch (SpecificConditionType)
                    {
                        case 1: return "Mimo pôsobnosti - Začiatok";
                        case 2: return "Mimo pôsobnosti - Koniec";
                        case 3: return "Prejazd vlakom / trajekt";
                        default: return "RFU";
                    }
                default: // en-US (1033)
                    switch (SpecificConditionType)
                    {
                        case 1: return "Out of scope - Begin";
                        case 2: return "Out of scope - End";
                        case 3: return "Ferry/Train crossing";
                        default: return "RFU";
                    }
            }
        }

        /// <summary>
        /// Reads a fixed-width ASCII field of l bytes. The string ends at the first zero byte
        /// inside the field and is trimmed, but the cursor always moves by the full width. Example:
        /// for l = 13 with "AB123" followed by a zero byte, the result is "AB123" and i grows by
        /// 13.
        /// </summary>
        public static string GetString(byte[] ba, ref int i, int l)
        {
            // Keeps the full field width, because l is shortened below when a zero byte is found.
            int l2 = l;
            // The search runs to the end of the array, not just the field. A zero found beyond the
            // field leaves l unchanged because of Math.Min.
            int r = Array.IndexOf(ba, (byte)0, i);
            if (r != -1)
                l = Math.Min(r - i, l);
            // Encoding.ASCII turns each byte above 127 into '?'. The card-number getters below
            // rely on this '?' to spot such fields.
            string s = Encoding.ASCII.GetString(ba, i, l).Trim();
            // Advances by the declared width, not by the length of the text, so the next field
            // starts at the right offset.
            i += l2;
            return s;
        }

        /// <summary>
        /// Reads one byte and steps the cursor past it.
        /// </summary>
        public static byte GetByte(byte[] ba, ref int i)
        {
            byte b = ba[i];
            i++;
            return b;
        }

        /// <summary>
        /// Copies l raw bytes into a new array and steps the cursor past them.
        /// </summary>
        public static byte[] GetBytes(byte[] ba, ref int i, int l)
        {
            byte[] t = new byte[l];
            Array.Copy(ba, i, t, 0, l);
            i += l;
            return t;
        }

        /// <summary>
        /// Reads an unsigned big-endian integer of l bytes and advances the cursor. Example: bytes
        /// 01 02 03 with l = 3 give 0x010203 = 66051. Up to 8 bytes fit in the ulong.
        /// </summary>
        public static ulong GetNumber(byte[] ba, ref int i, int l)
        {
            ulong n = 0;
            for (int j = 0; j < l; j++)
                n = (n << 8) + ba[i + j];
            i += l;
            return n;
        }

        /// <summary>
        /// Same big-endian read as GetNumber, but i is passed by value, so it only peeks and leaves
        /// the caller's cursor where it was. CCardDriverActivity uses it to look at a record's
        /// length before reading the record.
        /// </summary>
        public static ulong GetNumber2(byte[] ba, int i, int l)
        {
            ulong n = 0;
            for (int j = 0; j < l; j++)
                n = (n << 8) + ba[i + j];
            return n;
        }

        /// <summary>
        /// Takes four bytes as a big-endian unsigned count and passes it to
        /// CommonMethods.ETConvert.UnixTimeStampToDatetime.
        /// </summary>
        public static DateTime GetDate(byte[] ba, ref int i)
        {
            return CommonMethods.ETConvert.UnixTimeStampToDatetime((uint)GetNumber(ba, ref i, 4));
        }

        /// <summary>
        /// Reads a four-byte BCD date in which each nibble is one decimal digit: two bytes of year,
        /// then one byte each of month and day. Example: 19 85 03 27 gives year 1985, month 3, day
        /// 27.
        /// </summary>
        public static DateTime GetDateBcd(byte[] ba, ref int i)
        {
            // Year digits come from the high and low nibbles of two bytes, weighted 1000, 100, 10
            // and 1.
            int y = ((ba[i] >> 4) * 1000) + ((ba[i] & 0x0f) * 100) + ((ba[i + 1] >> 4) * 10) + (ba[i + 1] & 0x0f);
            int m = ((ba[i + 2] >> 4) * 10) + (ba[i + 2] & 0x0f);
            int d = ((ba[i + 3] >> 4) * 10) + (ba[i + 3] & 0x0f);
            i += 4;
            // A month or day of 0, or a year of 0, makes the DateTime constructor throw, so this
            // read fails on such data instead of returning a value.
            return new DateTime(y, m, d);
        }

        /// <summary>
        /// Turns two BCD bytes into a four-character string, two digits per byte. Example: 0x03
        /// 0x21 gives "0321". The result is text, not a number.
        /// </summary>
        public static string GetTwoBcd(byte[] ba, ref int i)
        {
            string r;
            int u = ((ba[i] >> 4) * 10) + (ba[i] & 0x0f);
            r = u.ToString("00") + (((ba[i + 1] >> 4) * 10) + (ba[i + 1] & 0x0f)).ToString("00");
            i += 2;
            return r;
        }

        /// <summary>
        /// Eight-byte serial record: a 4-byte big-endian number, a 2-byte BCD month/year string, a
        /// type byte and a manufacturer byte, read in that order.
        /// </summary>
        public class CSerialNumber
        {
            public uint SN;
            public string MonthYear;
            public byte TypeOctet;
            public byte ManufacturerCode;
            public CSerialNumber(byte[] ba, ref int i)
            {
                SN = (uint)GetNumber(ba, ref i, 4);
                MonthYear = GetTwoBcd(ba, ref i);
                TypeOctet = GetByte(ba, ref i);
                ManufacturerCode = GetByte(ba, ref i);
            }
        }

        /// <summary>
        /// Fifteen-byte registration record: a nation byte, a codepage byte and a 13-byte ASCII
        /// plate string. The codepage is stored but not applied; GetString always decodes as ASCII.
        /// </summary>
        public class CSpz
        {
            public byte Nation;
            public byte Codepage;
            public string Spz;
            /// <summary>
            /// Always the English name; NationNameLoc takes a language ID.
            /// </summary>
            public string NationName { get { return NationDecode(Nation); } }
            public string NationNameLoc(int IdLang) { return NationDecode(Nation, IdLang); }
            public CSpz(byte[] ba, ref int i)
            {
                Nation = GetByte(ba, ref i);
                Codepage = GetByte(ba, ref i);
                Spz = GetString(ba, ref i, 13);
            }
        }

        /// <summary>
        /// Thirty-six-byte name field: a codepage byte and then 35 bytes of ASCII text read with
        /// GetString.
        /// </summary>
        public class CName36
        {
            public byte Codepage;
            public string Name;
            public CName36(byte[] ba, ref int i)
            {
                Codepage = GetByte(ba, ref i);
                Name = GetString(ba, ref i, 35);
            }
        }

        /// <summary>
        /// Eighteen-byte card identity: equipment type byte, nation byte, a 14-character number and
        /// a 2-character index.
        /// </summary>
        public class CCardNumber
        {
            public byte EquipmentType;
            public byte NationNumeric;
            private string m_CardNo;
            private string m_CardIndex;
            /// <summary>
            /// Types 0–7 have English names; any other value returns RFU.
            /// </summary>
            public string EquipmentTypeName
            {
                get {
                    switch (EquipmentType)
					{
						case 0/*0x00*/: return "Reserved";
						case 1/*0x01*/: return "Driver card";
						case 2/*0x02*/: return "Workshop card";
						case 3/*0x03*/: return "Control card";
						case 4/*0x04*/: return "Company card";
						case 5/*0x05*/: return "Manufacturing card";
						case 6/*0x06*/: return "Vehicle unit";
						case 7/*0x07*/: return "Motion sensor";
						default:		return "RFU";
					}
				}
            }
            public string NationName { get { return NationDecode(NationNumeric); } }
            public string NationNameLoc(int IdLang) { return NationDecode(NationNumeric, IdLang); } 
            /// <summary>
            /// Returns the number with its index appended, or empty when the number is empty or
            /// starts with '?', which is what GetString produces when the first byte is not ASCII.
            /// </summary>
            public string CardNo { get {
				if (m_CardNo != null && m_CardNo.Length > 0 && m_CardNo[0] != '?')
                    return m_CardNo + m_CardIndex;
                return string.Empty;
            } }
            /// <summary>
            /// The nation byte is stored raw and only named on demand through NationDecode.
            /// </summary>
            public CCardNumber(byte[] ba, ref int i)
            {
                EquipmentType = GetByte(ba, ref i);
                NationNumeric = GetByte(ba, ref i);
                m_CardNo = GetString(ba, ref i, 14);
                m_CardIndex = GetString(ba, ref i, 2);
            }
        }

        /// <summary>
        /// Sixteen-byte card number without the type and nation bytes of CCardNumber. It offers the
        /// number with the index (CardNo2) and without it (CardNo1).
        /// </summary>
        public class CCardNumber2
        {
            private string m_CardNo;
            private string m_CardIndex;
            public string CardNo2 { get {
				if (m_CardNo != null && m_CardNo.Length > 0 && m_CardNo[0] != '?')
					return m_CardNo + m_CardIndex;
                return string.Empty;
            } }

            /// <summary>
            /// Same emptiness rule as CardNo2 but leaves out the index.
            /// CDtFileDriverCard.CardNumber returns this form.
            /// </summary>
            public string CardNo1 { get {
				if (m_CardNo != null && m_CardNo.Length > 0 && m_CardNo[0] != '?')
					return m_CardNo;
                return string.Empty;
            } }

            public CCardNumber2(byte[] ba, ref int i)
            {
                m_CardNo = GetString(ba, ref i, 14);
                m_CardIndex = GetString(ba, ref i, 2);
            }
        }

        /// <summary>
        /// Top-level reader for a download made of tagged sections. Each section starts with a
        /// two-byte big-endian tag from TYPE, and the section's parser moves the shared cursor past
        /// its body.
        /// </summary>
        public class CDtFile
        {
            /// <summary>
            /// Tag values are compared after a big-endian read by GetNumber. A value outside this
            /// list still casts to TYPE and ends up in the default branch of the parser.
            /// </summary>
            public enum TYPE
            {
                NONE			= 0x0000,
                OVERVIEW		= 0x7601,
                ACTIVITIES		= 0x7602,
                EVENTS_FAULTS	= 0x7603,
                DETAILED_SPEED	= 0x7604,
                TECHNICAL_DATA	= 0x7605,
                DRIVER_CARD		= 0x7606
            }

            public CDtOverView Overview;
            public CDtEventsFaults EventsFaults;
            public CDtDetailedSpeed DetailedSpeed;
            public CDtTechnicalData TechnicalData;
            public CDtFileDriverCard DriverCard;
            /// <summary>
            /// Activities is a list because several ACTIVITIES sections may follow each other; the
            /// other sections hold a single object, and a repeated tag overwrites the earlier one.
            /// Sections that never appear stay null, while Activities stays an empty list.
            /// </summary>
            public List<CDtActivities> Activities = new List<CDtActivities>();

            /// <summary>
            /// Loads the whole file into memory and parses it with the byte-array constructor.
            /// </summary>
            public CDtFile(string sFilename):this(System.IO.File.ReadAllBytes(sFilename))
            {
            }

            /// <summary>
            /// Reads tag after tag until the cursor reaches the end of the array. Each parser must
            /// consume exactly its section, or the next tag is read from the wrong place.
            /// </summary>
            public CDtFile(byte[] ba)
            {
                int i = 0;
                TYPE t;
                // Remembers the last tag parsed so that the error message for an unknown tag can
                // say where parsing stopped.
                TYPE t0 = TYPE.NONE;
                while (i < ba.Length)
                {
                    t = (TYPE)GetNumber(ba, ref i, 2);
                    switch (t)
                    {
                        case TYPE.OVERVIEW:
                            Overview = new CDtOverView(ba, ref i);
                            break;
                        case TYPE.ACTIVITIES:
                            Activities.Add(new CDtActivities(ba, ref i));
                            break;
                        case TYPE.EVENTS_FAULTS:
                            EventsFaults = new CDtEventsFaults(ba, ref i);
                            break;
                        case TYPE.DETAILED_SPEED:
                            DetailedSpeed = new CDtDetailedSpeed(ba, ref i);
                            break;
                        case TYPE.TECHNICAL_DATA:
                            TechnicalData = new CDtTechnicalData(ba, ref i);
                            break;
                        case TYPE.DRIVER_CARD:
                            // The driver-card parser gets the whole array, not the cursor. It
                            // starts again at offset 0 and skips this same leading tag itself, as
                            // CDtFileDriverCard.Fill shows.
                            DriverCard = new CDtFileDriverCard(ba);
                            break;
                        default:
                            // Example: an unknown tag right after an ACTIVITIES section gives
                            // "Error after reading ACTIVITIES"; an unknown first tag gives "Error
                            // after reading NONE".
                            throw new Exception("Error after reading " + t0.ToString());
                    }
                    // After a driver-card parse the cursor has not moved, so the loop must stop
                    // here rather than read the card data again as section tags.
                    if (DriverCard != null)
                        break;
                    t0 = t;
                }
            }
        }

        /// <summary>
        /// Overview section: fixed-size fields, then a counted list of company locks and a counted
        /// list of controls, then a 128-byte signature.
        /// </summary>
        public class CDtOverView
        {
            /// <summary>
            /// Lock record: two timestamps, company name and address as 36-byte names, and an
            /// 18-byte card number, 94 bytes in total.
            /// </summary>
            public class CDtOverviewLock
            {
                public DateTime LockInTime;
                public DateTime LockOutTime;
                public CName36 CompanyName;
                public CName36 CompanyAddress;
                public CCardNumber CompanyCardNumber;
                public CDtOverviewLock(byte[] ba, ref int i)
                {
                    LockInTime = GetDate(ba, ref i);
                    LockOutTime = GetDate(ba, ref i);
                    CompanyName = new CName36(ba, ref i);
                    CompanyAddress = new CName36(ba, ref i);
                    CompanyCardNumber = new CCardNumber(ba, ref i);
                }
            }

            /// <summary>
            /// Control record: type byte, control time, the 18-byte control card number and the
            /// start and end of the downloaded period, 31 bytes in total.
            /// </summary>
            public class CDtOverviewControl
            {
                public byte ControlType;
                public DateTime ControlTime;
                public CCardNumber ControlCardNumber;
                public DateTime DownloadPeriodBeginTime;
                public DateTime DownloadPeriodEndTime;
                public CDtOverviewControl(byte[] ba, ref int i)
                {
                    ControlType = GetByte(ba, ref i);
                    ControlTime = GetDate(ba, ref i);
                    ControlCardNumber = new CCardNumber(ba, ref i);
                    DownloadPeriodBeginTime = GetDate(ba, ref i);
                    DownloadPeriodEndTime = GetDate(ba, ref i);
                }
            }

            public byte[] MemberStateCertificate;
            public byte[] VUCertificate;
            public string VehicleIdentificationNumber;
            public CSpz VehicleRegistrationNumber;
            public DateTime CurrentDateTime;
            public DateTime MinDownloadableTime;
            public DateTime MaxDownloadableTime;
            public byte CardSlotStatus;
            public DateTime PreviousDownloadingTime;
            public CCardNumber PreviousFullCardNumber;
            public CName36 PreviousCompanyOrWorkshopName;
            public byte NoOfLocks;
            public CDtOverviewLock[] Locks;
            public byte NoOfControls;
            public CDtOverviewControl[] Controls;
            public byte[] Signature;

            public CDtOverView(byte[] ba, ref int i)
            {
                // The two certificates are fixed at 194 bytes each and kept as raw bytes without
                // further parsing.
                MemberStateCertificate = GetBytes(ba, ref i, 194);
                VUCertificate = GetBytes(ba, ref i, 194);
                VehicleIdentificationNumber = GetString(ba, ref i, 17);
                VehicleRegistrationNumber = new CSpz(ba, ref i);
                CurrentDateTime = GetDate(ba, ref i);
                MinDownloadableTime = GetDate(ba, ref i);
                MaxDownloadableTime = GetDate(ba, ref i);
                CardSlotStatus = GetByte(ba, ref i);
                PreviousDownloadingTime = GetDate(ba, ref i);
                PreviousFullCardNumber = new CCardNumber(ba, ref i);
                PreviousCompanyOrWorkshopName = new CName36(ba, ref i);
                // A one-byte count comes before the lock records, so there are at most 255. A
                // count of 0 gives an empty array, not null.
                NoOfLocks = GetByte(ba, ref i);
                Locks = new CDtOverviewLock[NoOfLocks];
                for (int j = 0; j < NoOfLocks; j++)
                    Locks[j] = new CDtOverviewLock(ba, ref i);
                // The control count is read only after every lock record has been consumed,
                // because the cursor is shared.
                NoOfControls = GetByte(ba, ref i);
                Controls = new CDtOverviewControl[NoOfControls];
				for (int j = 0; j < NoOfControls; j++)
                    Controls[j] = new CDtOverviewControl(ba, ref i);
                // The signature is always 128 raw bytes and closes the section, so the cursor ends
                // on the next tag.
                Signature = GetBytes(ba, ref i, 128);
            }
        }

        /// <summary>
        /// Activities section for one day: date, midnight odometer, then four counted lists (card
        /// insertion/withdrawal records, activity changes, place records and specific conditions),
        /// then a 128-byte signature.
        /// </summary>
        public class CDtActivities
        {
            /// <summary>
            /// Card insertion and withdrawal record, 129 bytes: holder names, card number, expiry,
            /// insertion time and odometer, slot, withdrawal time and odometer, previous vehicle,
            /// previous withdrawal time and a manual-input flag.
            /// </summary>
            public class CDtActivitiesIwRecord
            {
                public CName36 HolderSurname;
                public CName36 HolderFirstNames;
                public CCardNumber FullCardNumber;
                public DateTime CardExpiryDate;
                public DateTime CardInsertionTime;
                public int VehicleOdometerValueAtInsertion;
                public byte CardSlotNumber;
                public DateTime CardWithdrawalTime;
                public int VehicleOdometerValueAtWithdrawal;
                public CSpz PreviousVehicleRegistrationNumber;
                public DateTime PreviousCardWithdrawalTime;
                public byte ManualInputFlag;
                public CDtActivitiesIwRecord(byte[] ba, ref int i)
                {
                    HolderSurname = new CName36(ba, ref i);
                    HolderFirstNames = new CName36(ba, ref i);
                    FullCardNumber = new CCardNumber(ba, ref i);
                    CardExpiryDate = GetDate(ba, ref i);
                    CardInsertionTime = GetDate(ba, ref i);
                    // Odometer values are three-byte big-endian numbers, so they range from 0 to
                    // 16777215 and always fit in an int.
                    VehicleOdometerValueAtInsertion = (int)GetNumber(ba, ref i, 3);
                    CardSlotNumber = GetByte(ba, ref i);
                    CardWithdrawalTime = GetDate(ba, ref i);
                    VehicleOdometerValueAtWithdrawal = (int)GetNumber(ba, ref i, 3);
                    PreviousVehicleRegistrationNumber = new CSpz(ba, ref i);
                    PreviousCardWithdrawalTime = GetDate(ba, ref i);
                    ManualInputFlag = GetByte(ba, ref i);
                }
            }

            /// <summary>
            /// One packed two-byte activity change. Both the Activities section and the driver
            /// card's daily records use it.
            /// </summary>
            public class CDtActivitiesChange
            {
                public enum SLOT : byte
                {
                    Driver = 0,
                    Codriver = 1
                }

                public enum DRIVING_STATUS : byte
                {
                    Single = 0,
                    Crew = 1
                }

                public enum CARD_STATUS : byte
                {
                    Inserted = 0,
                    NotInserted = 1
                }

                public enum CODE : byte
                {
                    BreakRest = 0,
                    Availability = 1,
                    Work = 2,
                    Driving = 3
                }

                public SLOT Slot;
                public DRIVING_STATUS DrivingStatus;
                public CARD_STATUS CardStatus;
                public CODE Code;
                public TimeSpan Time;

                /// <summary>
                /// Bit layout from the top: bit 15 slot, bit 14 driving status, bit 13 card status,
                /// bits 12–11 activity code, bits 10–0 minutes since the day began.
                /// </summary>
                public CDtActivitiesChange(byte[] ba, ref int i)
                {
                    ushort c = (ushort)GetNumber(ba, ref i, 2);
                    Slot = (SLOT)((c >> 15) & 0x1);
                    DrivingStatus = (DRIVING_STATUS)((c >> 14) & 0x1);
                    CardStatus = (CARD_STATUS)((c >> 13) & 0x1);
                    Code = (CODE)((c >> 11) & 0x3);
                    // Eleven bits allow 0–2047 minutes. Example: 0x9A58 gives Codriver, Single,
                    // Inserted, Driving, and 600 minutes (10:00).
                    Time = TimeSpan.FromMinutes(c & 0x7ff);
                }

                /// <summary>
                /// Debug-style text that lists the four decoded flags and the time formatted by
                /// CommonMethods.TimeSpanToString2.
                /// </summary>
                public override string ToString()
                {
                    return string.Format("Slot={0}, Status={1}, Card {2}, Activity={3}, Time={4}",
                        Slot.ToString(),
                        DrivingStatus.ToString(),
                        CardStatus.ToString(),
                        Code.ToString(),
                        CommonMethods.TimeSpanToString2(Time));
                }
            }

            /// <summary>
            /// Daily work place record from the Activities section: an 18-byte card number, entry
            /// time, entry type, country and region bytes, and a three-byte odometer.
            /// </summary>
            public class CDtActivitiesDailyWork
            {
                public CCardNumber FullCardNumber;
                public DateTime EntryTime;
                public byte EntryTypeDailyWorkPeriod;
                public byte DailyWorkPeriodCountry;
                public byte DailyWorkPeriodRegion;
                public int VehicleOdometerValue;
                /// <summary>
                /// The English-only getters call the one-argument decoders; the Loc methods pass
                /// the language ID through. The region has no localized form.
                /// </summary>
                public string EntryTypeDailyWorkPeriodName { get { return EntryTypeDecode(EntryTypeDailyWorkPeriod); } }
                public string EntryTypeDailyWorkPeriodNameLoc(int IdLang) { return EntryTypeDecode(EntryTypeDailyWorkPeriod, IdLang); }
                public string DailyWorkPeriodCountryName { get { return NationDecode(DailyWorkPeriodCountry); } }
                public string DailyWorkPeriodCountryNameLoc(int IdLang) { return NationDecode(DailyWorkPeriodCountry, IdLang); }
                public string DailyWorkPeriodRegionName { get { return RegionDecode(DailyWorkPeriodRegion); } }

                public CDtActivitiesDailyWork(byte[] ba, ref int i)
                {
                    FullCardNumber = new CCardNumber(ba, ref i);
                    EntryTime = GetDate(ba, ref i);
                    EntryTypeDailyWorkPeriod = GetByte(ba, ref i);
                    DailyWorkPeriodCountry = GetByte(ba, ref i);
                    DailyWorkPeriodRegion = GetByte(ba, ref i);
                    VehicleOdometerValue = (int)GetNumber(ba, ref i, 3);
                }
            }

            /// <summary>
            /// Specific-condition record: a four-byte time and a one-byte condition type.
            /// </summary>
            public class CDtActivitiesConditionData
            {
                public DateTime EntryTime;
                public byte SpecificConditionType;
                public string SpecificConditionTypeName { get { return SpecificConditionTypeDecode(SpecificConditionType); } }
                public string SpecificConditionTypeNameLoc(int IdLang) { return SpecificConditionTypeDecode(SpecificConditionType, IdLang); } 

                public CDtActivitiesConditionData(byte[] ba, ref int i)
                {
                    EntryTime = GetDate(ba, ref i);
                    SpecificConditionType = GetByte(ba, ref i);
                }
            }

            public DateTime TimeReal;
            public int OdometerValueMidnight;
            public ushort NoOfVuCardIwRecords;
            public CDtActivitiesIwRecord[] IwRecords;
            public ushort NoOfActivityChanges;
            public CDtActivitiesChange[] Changes;
            public byte NoOfPlaceRecords;
            public CDtActivitiesDailyWork[] DailyWorks;
            public ushort NoOfSpecificConditionRecords;
            public CDtActivitiesConditionData[] Conditions;
            public byte[] Signature;

            /// <summary>
            /// Each count is read right before its list, and every list is read in full before the
            /// next count. Counts are two bytes, except the place-record count, which is one byte.
            /// </summary>
            public CDtActivities(byte[] ba, ref int i)
            {
                TimeReal = GetDate(ba, ref i);
                OdometerValueMidnight = (int)GetNumber(ba, ref i, 3);
                NoOfVuCardIwRecords = (ushort)GetNumber(ba, ref i, 2);
                IwRecords = new CDtActivitiesIwRecord[NoOfVuCardIwRecords];
                for (int j = 0; j < NoOfVuCardIwRecords; j++)
                    IwRecords[j] = new CDtActivitiesIwRecord(ba, ref i);
                NoOfActivityChanges = (ushort)GetNumber(ba, ref i, 2);
                Changes = new CDtActivitiesChange[NoOfActivityChanges];
                for (int j = 0; j < NoOfActivityChanges; j++)
                    Changes[j] = new CDtActivitiesChange(ba, ref i);
                // This count is a single byte, unlike the two-byte counts around it.
                NoOfPlaceRecords = GetByte(ba, ref i);
                DailyWorks = new CDtActivitiesDailyWork[NoOfPlaceRecords];
                for (int j = 0; j < NoOfPlaceRecords; j++)
                    DailyWorks[j] = new CDtActivitiesDailyWork(ba, ref i);
				NoOfSpecificConditionRecords = (ushort)GetNumber(ba, ref i, 2);
                Conditions = new CDtActivitiesConditionData[NoOfSpecificConditionRecords];
                for (int j = 0; j < NoOfSpecificConditionRecords; j++)
                    Conditions[j] = new CDtActivitiesConditionData(ba, ref i);
                // The 128-byte signature closes the section.
                Signature = GetBytes(ba, ref i, 128);
            }
        }

        /// <summary>
        /// Events and faults section: counted fault list, counted event list, one overspeed control
        /// record with no count, counted overspeed list, counted time-adjustment list and a
        /// 128-byte signature.
        /// </summary>
        public class CDtEventsFaults
        {
            /// <summary>
            /// Fault record, 82 bytes: type and purpose bytes, begin and end times, and four card
            /// numbers for driver and co-driver at begin and end.
            /// </summary>
            public class CDtFault
            {
                public byte Type;
                public byte RecordPurpose;
                public DateTime BeginTime;
                public DateTime EndTime;
                public CCardNumber CardNumberDriverBegin;
                public CCardNumber CardNumberCodriverBegin;
                public CCardNumber CardNumberDriverEnd;
                public CCardNumber CardNumberCodriverEnd;
                /// <summary>
                /// TypeName uses EventFaultTypeDecode, so an unlisted type still yields its group
                /// name from the high nibble.
                /// </summary>
                public string TypeName { get { return EventFaultTypeDecode(Type); } }
                public string TypeNameLoc(int IdLang) { return EventFaultTypeDecode(Type, IdLang); } 
                public string RecordPurposeName { get { return EventFaultRecordPurposeDecode(RecordPurpose); } }
                public string RecordPurposeNameLoc(int IdLang) { return EventFaultRecordPurposeDecode(RecordPurpose, IdLang); } 

                public CDtFault(byte[] ba, ref int i)
                {
                    Type = GetByte(ba, ref i);
                    RecordPurpose = GetByte(ba, ref i);
                    BeginTime = GetDate(ba, ref i);
                    EndTime = GetDate(ba, ref i);
                    CardNumberDriverBegin = new CCardNumber(ba, ref i);
                    CardNumberCodriverBegin = new CCardNumber(ba, ref i);
                    CardNumberDriverEnd = new CCardNumber(ba, ref i);
                    CardNumberCodriverEnd = new CCardNumber(ba, ref i);
                }
            }

            /// <summary>
            /// Event record, laid out like CDtFault plus a trailing byte with the number of similar
            /// events (83 bytes).
            /// </summary>
            public class CDtEvent
            {
                public byte Type;
                public byte RecordPurpose;
                public DateTime BeginTime;
                public DateTime EndTime;
                public CCardNumber CardNumberDriverBegin;
                public CCardNumber CardNumberCodriverBegin;
                public CCardNumber CardNumberDriverEnd;
                public CCardNumber CardNumberCodriverEnd;
                public byte SimilarEventsNumber;
                public string TypeName { get { return EventFaultTypeDecode(Type); } }
                public string TypeNameLoc(int IdLang) { return EventFaultTypeDecode(Type, IdLang); } 
                public string RecordPurposeName { get { return EventFaultRecordPurposeDecode(RecordPurpose); } }
                public string RecordPurposeNameLoc(int IdLang) { return EventFaultRecordPurposeDecode(RecordPurpose, IdLang); } 

                public CDtEvent(byte[] ba, ref int i)
                {
                    Type = GetByte(ba, ref i);
                    RecordPurpose = GetByte(ba, ref i);
                    BeginTime = GetDate(ba, ref i);
                    EndTime = GetDate(ba, ref i);
                    CardNumberDriverBegin = new CCardNumber(ba, ref i);
                    CardNumberCodriverBegin = new CCardNumber(ba, ref i);
                    CardNumberDriverEnd = new CCardNumber(ba, ref i);
                    CardNumberCodriverEnd = new CCardNumber(ba, ref i);
                    SimilarEventsNumber = GetByte(ba, ref i);
                }
            }

            /// <summary>
            /// Overspeed control record of 9 bytes: last control time, first overspeed since then,
            /// and a count byte.
            /// </summary>
            public class CDtOverspeed
            {
                public DateTime LastControlTime;
                public DateTime FirstSince;
                public byte NumberOfSince;
                public CDtOverspeed(byte[] ba, ref int i)
                {
                    LastControlTime = GetDate(ba, ref i);
                    FirstSince = GetDate(ba, ref i);
                    NumberOfSince = GetByte(ba, ref i);
                }
            }

            /// <summary>
            /// Overspeed record of 31 bytes: type and purpose, begin and end times, maximum and
            /// average speed bytes, the driver card at begin, and a similar-events count.
            /// </summary>
            public class CDtOverspeedData
            {
                public byte Type;
                public byte RecordPurpose;
                public DateTime BeginTime;
                public DateTime EndTime;
                public byte MaxSpeed;
                public byte AverageSpeed;
                public CCardNumber CardNumberDriverBegin;
                public byte SimilarEventsNumber;
                public CDtOverspeedData(byte[] ba, ref int i)
                {
                    Type = GetByte(ba, ref i);
                    RecordPurpose = GetByte(ba, ref i);
                    BeginTime = GetDate(ba, ref i);
                    EndTime = GetDate(ba, ref i);
                    MaxSpeed = GetByte(ba, ref i);
                    AverageSpeed = GetByte(ba, ref i);
                    CardNumberDriverBegin = new CCardNumber(ba, ref i);
                    SimilarEventsNumber = GetByte(ba, ref i);
                }
            }

            /// <summary>
            /// Time adjustment record of 98 bytes: old and new time, workshop name and address, and
            /// a card number.
            /// </summary>
            public class CDtTimeAdjustment
            {
                public DateTime OldTime;
                public DateTime NewTime;
                public CName36 WorkshopName;
                public CName36 WorkshopAddress;
                public CCardNumber CardNumberDriverBegin;
                public CDtTimeAdjustment(byte[] ba, ref int i)
                {
                    OldTime = GetDate(ba, ref i);
                    NewTime = GetDate(ba, ref i);
                    WorkshopName = new CName36(ba, ref i);
                    WorkshopAddress = new CName36(ba, ref i);
                    CardNumberDriverBegin = new CCardNumber(ba, ref i);
                }
            }

            public byte NoOfVuFaults;
            public CDtFault[] VuFaults;
            public byte NoOfVuEvents;
            public CDtEvent[] VuEvents;
            public CDtOverspeed VuOverspeed;
            public byte NoOfVuOverspeedData;
            public CDtOverspeedData[] VuOverspeedData;
            public byte NoOfVuTimeAdjustment;
            public CDtTimeAdjustment[] VuTimeAdjustment;
            public byte[] Signature;

            public CDtEventsFaults(byte[] ba, ref int i)
            {
				// Each one-byte count limits its list to 255 records, and a zero count gives an
				// empty array.
				NoOfVuFaults = GetByte(ba, ref i);
                VuFaults = new CDtFault[NoOfVuFaults];
                for (int j = 0; j < NoOfVuFaults; j++)
                    VuFaults[j] = new CDtFault(ba, ref i);
				NoOfVuEvents = GetByte(ba, ref i);
                VuEvents = new CDtEvent[NoOfVuEvents];
                for (int j = 0; j < NoOfVuEvents; j++)
                    VuEvents[j] = new CDtEvent(ba, ref i);
                // Exactly one overspeed control record sits between the event list and the
                // overspeed list; it has no count before it.
                VuOverspeed = new CDtOverspeed(ba, ref i);
				NoOfVuOverspeedData = GetByte(ba, ref i);
                VuOverspeedData = new CDtOverspeedData[NoOfVuOverspeedData];
                for (int j = 0; j < NoOfVuOverspeedData; j++)
                    VuOverspeedData[j] = new CDtOverspeedData(ba, ref i);
				NoOfVuTimeAdjustment = GetByte(ba, ref i);
                VuTimeAdjustment = new CDtTimeAdjustment[NoOfVuTimeAdjustment];
                for (int j = 0; j < NoOfVuTimeAdjustment; j++)
                    VuTimeAdjustment[j] = new CDtTimeAdjustment(ba, ref i);
                Signature = GetBytes(ba, ref i, 128);
            }
        }

        /// <summary>
        /// Detailed speed section: a two-byte count of blocks, each a start time and 60 speed
        /// bytes, then a 128-byte signature.
        /// </summary>
        public class CDtDetailedSpeed
        {
            public class CDtSpeed
            {
                public DateTime BeginTime;
                public byte[] Data;
                /// <summary>
                /// Each block is 64 bytes: a four-byte start time and 60 one-byte samples.
                /// </summary>
                public CDtSpeed(byte[] ba, ref int i)
                {
                    BeginTime = GetDate(ba, ref i);
                    Data = GetBytes(ba, ref i, 60);
                    // Any sample equal to 0xff is stored as 0, so the array holds no 0xff values
                    // after parsing.
                    for (int j = 0; j < 60; j++)
                        if (Data[j] == 0xff)
                            Data[j] = 0;
                }
            }

            public ushort NoOfSpeeds;
            public CDtSpeed[] Speeds;
            public byte[] Signature;
            public CDtDetailedSpeed(byte[] ba, ref int i)
            {
				NoOfSpeeds = (ushort)GetNumber(ba, ref i, 2);
                Speeds = new CDtSpeed[NoOfSpeeds];
				for (int j = 0; j < NoOfSpeeds; j++)
                    Speeds[j] = new CDtSpeed(ba, ref i);
				Signature = GetBytes(ba, ref i, 128);
            }
        }

        /// <summary>
        /// Technical data section: identification, paired sensor, a counted list of calibrations
        /// and a 128-byte signature.
        /// </summary>
        public class CDtTechnicalData
        {
            /// <summary>
            /// Identification record of 116 bytes: manufacturer name and address, a 16-character
            /// part number, an 8-byte serial, a 4-character software version, two dates and an
            /// 8-character approval number.
            /// </summary>
            public class CDtIdentification
            {
                public CName36 ManufacturerName;
                public CName36 ManufacturerAddress;
                public string PartNumber;
                public CSerialNumber SerialNumber;
                public string SoftwareVersion;
                public DateTime SoftInstallationDate;
                public DateTime ManufacturingDate;
                public string ApprovalNumber;
                public CDtIdentification(byte[] ba, ref int i)
                {
                    ManufacturerName = new CName36(ba, ref i);
                    ManufacturerAddress = new CName36(ba, ref i);
                    PartNumber = GetString(ba, ref i, 16);
                    SerialNumber = new CSerialNumber(ba, ref i);
                    SoftwareVersion = GetString(ba, ref i, 4);
                    SoftInstallationDate = GetDate(ba, ref i);
                    ManufacturingDate = GetDate(ba, ref i);
                    ApprovalNumber = GetString(ba, ref i, 8);
                }
            }

            /// <summary>
            /// Paired sensor record of 20 bytes: serial, 8-character approval number and the first
            /// pairing time.
            /// </summary>
            public class CDtSensorPaired
            {
                public CSerialNumber SerialNumber;
                public string ApprovalNumber;
                public DateTime PairingDateFirst;
                public CDtSensorPaired(byte[] ba, ref int i)
                {
                    SerialNumber = new CSerialNumber(ba, ref i);
                    ApprovalNumber = GetString(ba, ref i, 8);
                    PairingDateFirst = GetDate(ba, ref i);
                }
            }

            /// <summary>
            /// Calibration record of 167 bytes. The field order below is the byte order, and the
            /// three-byte odometers keep it from being a round size.
            /// </summary>
            public class CDtCalibration
            {
                public byte Purpose;
                public CName36 WorkshopName;
                public CName36 WorkshopAddress;
                public CCardNumber WorkshopCardNumber;
                public DateTime WorkshopCardExpiryDate;
                public string VehicleIdentificationNumber;
                public CSpz VehicleRegistrationNumber;
                public ushort VehicleCharacteristicConstant;
                public ushort ConstantOfRecordingEquipment;
                public ushort TyreCircumference;
                public string TyreSize;
                public byte AuthorisedSpeed;
                public uint OldOdometer;
                public uint NewOdometer;
                public DateTime OldTime;
                public DateTime NewTime;
                public DateTime NextCalibrationDate;
                public CDtCalibration(byte[] ba, ref int i)
                {
                    Purpose = GetByte(ba, ref i);
                    WorkshopName = new CName36(ba, ref i);
                    WorkshopAddress = new CName36(ba, ref i);
                    WorkshopCardNumber = new CCardNumber(ba, ref i);
                    WorkshopCardExpiryDate = GetDate(ba, ref i);
                    VehicleIdentificationNumber = GetString(ba, ref i, 17);
                    VehicleRegistrationNumber = new CSpz(ba, ref i);
                    VehicleCharacteristicConstant = (ushort)GetNumber(ba, ref i, 2);
                    ConstantOfRecordingEquipment = (ushort)GetNumber(ba, ref i, 2);
                    TyreCircumference = (ushort)GetNumber(ba, ref i, 2);
                    TyreSize = GetString(ba, ref i, 15);
                    AuthorisedSpeed = GetByte(ba, ref i);
                    // Odometers are three-byte big-endian values, so each is at most 16777215.
                    OldOdometer = (uint)GetNumber(ba, ref i, 3);
                    NewOdometer = (uint)GetNumber(ba, ref i, 3);
                    OldTime = GetDate(ba, ref i);
                    NewTime = GetDate(ba, ref i);
                    NextCalibrationDate = GetDate(ba, ref i);
                }
            }

            public CDtIdentification Identification;
            public CDtSensorPaired SensorPaired;
            public byte NoOfCalibrationRecords;
            public CDtCalibration[] Calibrations;
            public byte[] Signature;
            /// <summary>
            /// The calibration count is one byte, so there are at most 255 calibration records.
            /// </summary>
            public CDtTechnicalData(byte[] ba, ref int i)
            {
                Identification = new CDtIdentification(ba, ref i);
                SensorPaired = new CDtSensorPaired(ba, ref i);
				NoOfCalibrationRecords = GetByte(ba, ref i);
                Calibrations = new CDtCalibration[NoOfCalibrationRecords];
                for (int j = 0; j < NoOfCalibrationRecords; j++)
                    Calibrations[j] = new CDtCalibration(ba, ref i);
                Signature = GetBytes(ba, ref i, 128);
            }
        }

        /// <summary>
        /// Driver card image made of blocks, each with a two-byte tag, a type byte, a two-byte
        /// big-endian length and then the data. Fill sends the known tags to the nested record
        /// constructors. Those take the data offset by value, so they never move Fill's cursor;
        /// Fill moves it with DataLen.
        /// </summary>
        public class CDtFileDriverCard
        {
            public CCardIccIdentification CardIccIdentification;
            public CCardChipIdentification CardChipIdentification;
            public CCardApplicationIdentification ApplicationIdentification;
            public byte[] CardCertificate;
            public byte[] CaCertificate;
            public CCardIdentificationMain Identification;
            public DateTime LastCarDownload;
            public CCardDrivingLicenceInfo DrivingLicenceInfo;
            public List<CCardEventRecord> EventsData;
            public List<CCardFaultRecord> FaultsData;
            public CCardDriverActivity CardDriverActivity;
            public CCardVehiclesUsed CardVehiclesUsed;
            public CCardPlaceDailyWorkPeriod CardPlaceDailyWorkPeriod;
            public CCardCurrentUse CardCurrentUse;
            public CCardControlActivityDataRecord CardControlActivityDataRecord;
            public List<CCardSpecificConditionRecord> SpecificConditionRecords;
            /// <summary>
            /// LastCarDownload starts at DateTime.MinValue, so a card with no such block can be
            /// told apart from one with a real value.
            /// </summary>
            public CDtFileDriverCard()
            {
                LastCarDownload = DateTime.MinValue;
            }
            /// <summary>
            /// Parses at once. The empty constructor exists so that CardNumber can keep a partly
            /// filled object when Fill throws.
            /// </summary>
            public CDtFileDriverCard(byte[] ba):this()
            {
                Fill(ba);
            }
            public CDtFileDriverCard(string sFilename):this(System.IO.File.ReadAllBytes(sFilename))
            {
            }

            /// <summary>
            /// Block length in bytes: the big-endian length at offsets 3–4 plus the 5 header bytes.
            /// Example: 00 19 at those offsets gives 25 + 5 = 30.
            /// </summary>
            static int DataLen(byte[] ba, int i)
            {
                return (ba[i + 3] << 8) + ba[i + 4] + 5;
            }

            /// <summary>
            /// Walks the blocks from the start. Each case parses the data at i + 5 and then skips
            /// the whole block with DataLen, so any trailing bytes the parser ignores do not upset
            /// the walk.
            /// </summary>
            void Fill(byte[] ba)
            {
                int i = 0;
                // BitConverter reads in the platform byte order. On a little-endian machine the
                // bytes 76 06, which CDtFile reads as TYPE.DRIVER_CARD, give this value, so that
                // tag is skipped when present.
                if (BitConverter.ToUInt16(ba, i) == 0x0676)
                    i += 2;
                while (i < ba.Length)
                {
                    // Blocks whose type byte is 0x01 are skipped whole, whatever their tag.
                    if (ba[i + 2] == 0x01)
                    {
                        i += DataLen(ba, i);
                        continue;
                    }
                    int j;
                    // The tag is read with BitConverter, not GetNumber, so the case constants
                    // below match the platform-order reading of the two tag bytes.
                    switch (BitConverter.ToUInt16(ba, i))
                    {
                        case 0x0200:
                            CardIccIdentification = new CCardIccIdentification(ba, i + 5);
                            i += DataLen(ba, i);
                            break;
                        case 0x0500:
                            CardChipIdentification = new CCardChipIdentification(ba, i + 5);
                            i += DataLen(ba, i);
                            break;
                        case 0x0105:
                            ApplicationIdentification = new CCardApplicationIdentification(ba, i + 5);
                            i += DataLen(ba, i);
                            break;
                        // Both certificates copy exactly 194 bytes from the data start, whatever
                        // length the block header gives.
                        case 0x00c1:
                            CardCertificate = new byte[194];
                            Array.Copy(ba, i + 5, CardCertificate, 0, 194);
                            i += DataLen(ba, i);
                            break;
                        case 0x08C1:
                            CaCertificate = new byte[194];
                            Array.Copy(ba, i + 5, CaCertificate, 0, 194);
                            i += DataLen(ba, i);
                            break;
                        case 0x2005:
                            Identification = new CCardIdentificationMain(ba, i + 5);
                            i += DataLen(ba, i);
                            break;
                        // Reads one timestamp with a scratch cursor j so that i still points at
                        // the block header for DataLen.
                        case 0x0E05:
                            j = i + 5;
                            LastCarDownload = GetDate(ba, ref j);
                            i += DataLen(ba, i);
                            break;
                        case 0x2105:
                            DrivingLicenceInfo = new CCardDrivingLicenceInfo(ba, i + 5);
                            i += DataLen(ba, i);
                            break;
                        // Needs ApplicationIdentification from an earlier block for its record
                        // count, so the block order in the file matters. This also holds for the
                        // fault, activity, vehicle and place blocks.
                        case 0x0205:
                            EventsData = new List<CCardEventRecord>();
                            // The block is read as NoOfEventsPerType × 6 slots of 24 bytes, each a
                            // full CCardEventRecord. A slot whose first byte, the event type, is 0
                            // is left out, so the list holds only filled slots.
                            for (j = 0; j < ApplicationIdentification.NoOfEventsPerType * 6; j++)
                            {
                                int k = i + 5 + j * 24;
                                if (ba[k] > 0)
                                    EventsData.Add(new CCardEventRecord(ba, k));
                            }
                            i += DataLen(ba, i);
                            break;
                        case 0x0305:
                            FaultsData = new List<CCardFaultRecord>();
                            // Same 24-byte slot scheme as events, with NoOfFaultsPerType × 2
                            // slots.
                            for (j = 0; j < ApplicationIdentification.NoOfFaultsPerType * 2; j++)
                            {
                                int k = i + 5 + j * 24;
                                if (ba[k] > 0)
                                    FaultsData.Add(new CCardFaultRecord(ba, k));
                            }
                            i += DataLen(ba, i);
                            break;
                        case 0x0405:
							// The activity data starts with two two-byte pointers at i + 5, and
							// the cyclic area follows at i + 9. The end offset passed is that
							// start plus ActivityStructureLength, which is where the ring wraps.
							CardDriverActivity = new CCardDriverActivity(ba, i + 5, i + 9 + ApplicationIdentification.ActivityStructureLength);
                            i += DataLen(ba, i);
                            break;
                        case 0x0505:
							// The record count comes from the application block; the vehicles
							// parser reads the newest-record pointer itself.
							CardVehiclesUsed = new CCardVehiclesUsed(ba, i + 5, ApplicationIdentification.NoOfCardVehicleRecords);
                            i += DataLen(ba, i);
                            break;
                        case 0x0605:
                            CardPlaceDailyWorkPeriod = new CCardPlaceDailyWorkPeriod(ba, i + 5, ApplicationIdentification.NoOfCardPlaceRecords);
                            i += DataLen(ba, i);
                            break;
                        case 0x0705:
                            CardCurrentUse = new CCardCurrentUse(ba, i + 5);
                            i += DataLen(ba, i);
                            break;
                        case 0x0805:
                            CardControlActivityDataRecord = new CCardControlActivityDataRecord(ba, i + 5);
                            i += DataLen(ba, i);
                            break;
                        case 0x2205:
							SpecificConditionRecords = new List<CCardSpecificConditionRecord>();
                            // Reads a fixed 56 slots of 5 bytes and keeps a slot only when its
                            // condition type byte (offset 4) is nonzero.
                            for (j = 0; j < 56; j++)
                            {
                                int k = i + 5 + j * 5;
                                if (ba[k + 4] > 0)
                                    SpecificConditionRecords.Add(new CCardSpecificConditionRecord(ba, k));
                            }
                            i += DataLen(ba, i);
                            break;
                        // Unknown tags are stepped over by their declared length, so new block
                        // types do not stop the walk.
                        default:
                            i += DataLen(ba, i);
                            break;
                    }
                }
            }

            /// <summary>
            /// Returns just the card number without the index (CardNo1) from a card file. If Fill
            /// throws after the identification block was read, the number is still returned; if it
            /// throws before, the result is null.
            /// </summary>
            public static string CardNumber(string sFilename)
            {
                CDtFileDriverCard d = null;
                try
                {
                    // Built with the empty constructor and filled separately, so d already exists
                    // when Fill throws and the catch block can check what was parsed.
                    d = new CDtFileDriverCard();
                    d.Fill(System.IO.File.ReadAllBytes(sFilename));
                }
                catch (Exception)
                {
                    if (d.Identification == null)
                        return null;
                }
                return d.Identification.ci.Number.CardNo1;
            }

            /// <summary>
            /// Turns the card's daily activity changes into DtWork intervals. It builds one
            /// interval per change, drops the last one, merges neighbours of the same type, and
            /// then relabels rest intervals by length.
            /// </summary>
            public DtWorks ToWorks()
            {
                DtWork w;
                DtWorks l = new DtWorks();
                // With no daily records an empty list is returned straight away.
                if (CardDriverActivity.ActivityDailyRecord.Count == 0)
                    return l;
                int i;
                // The cut-off is 4000 days before the date of the last record in the list; records
                // dated earlier are skipped.
                DateTime dt20 = CardDriverActivity.ActivityDailyRecord[CardDriverActivity.ActivityDailyRecord.Count - 1].ActivityRecordDate.AddDays(-4000);
                foreach (CCardActivityDailyRecord r in CardDriverActivity.ActivityDailyRecord)
                {
                    if (r.ActivityRecordDate < dt20)
                        continue;
                    i = 0;
                    // i is the index of the change within this day, used to find the next change's
                    // start time.
                    foreach (CDtActivities.CDtActivitiesChange c in r.ActivityChangeInfo)
                    {
                        w = new DtWork();
                        w.Flag = c.Slot == CDtActivities.CDtActivitiesChange.SLOT.Codriver ? DtWork.Flags.Codriver : DtWork.Flags.Driver;
                        w.Flag2 = c.DrivingStatus == CDtActivities.CDtActivitiesChange.DRIVING_STATUS.Crew ? DtWork.Flags2.Crew : DtWork.Flags2.Single;
                        // Start is the record date plus the change's minute offset, converted with
                        // ToLocalTime.
                        w.From = r.ActivityRecordDate.Add(c.Time).ToLocalTime();
                        // The end is the next change's time on the same day; the last change of a
                        // day ends one full day after the record date. Example: changes at 06:00
                        // and 14:30 give 06:00–14:30 and 14:30 to midnight.
                        w.To = r.ActivityRecordDate.Add(i + 1 < r.ActivityChangeInfo.Length ? r.ActivityChangeInfo[i + 1].Time : TimeSpan.FromDays(1)).ToLocalTime();
                        i++;
                        // With no card inserted the interval is typed Sabr whatever its activity
                        // code.
                        if (c.CardStatus == CDtActivities.CDtActivitiesChange.CARD_STATUS.NotInserted)
                            w.Type = DtWork.Types.Sabr;
                        else
                        {
                            switch (c.Code)
                            {
                                case CDtActivities.CDtActivitiesChange.CODE.BreakRest:
                                    w.Type = DtWork.Types.Sabr;
                                    break;
                                case CDtActivities.CDtActivitiesChange.CODE.Driving:
                                    w.Type = DtWork.Types.Go;
                                    break;
                                case CDtActivities.CDtActivitiesChange.CODE.Availability:
                                    w.Type = DtWork.Types.Avail;
                                    break;
                                // The only code left is Work, which maps to Otac.
                                default:
                                    w.Type = DtWork.Types.Otac;
                                    break;
                            }
                        }
                        l.Add(w);
                    }
                }
                // The final interval, which runs to the end of the last recorded day, is removed.
                if (l.Count > 0)
                    l.RemoveAt(l.Count - 1);
                // Walks backwards and folds each interval into the one before it when the types
                // match, so a run such as Go 08:00–09:00, Go 09:00–09:30, Go 09:30–10:00 becomes
                // one Go 08:00–10:00. The merged entry keeps the earlier interval's Flag and
                // Flag2.
                i = l.Count - 1;
                while(i > 0)
                {
                    if (l[i].Type == l[i - 1].Type)
                    {
                        l[i - 1].To = l[i].To;
                        l.RemoveAt(i);
                    }
                    i--;
                }
                // Relabels after merging, so the lengths are of whole merged runs. Sabr of 24
                // hours or more becomes Were, 3 to under 24 hours becomes Dare, and shorter rests
                // stay Sabr.
                for (i = 0; i < l.Count; i++)
                {
                    if (l[i].Type == DtWork.Types.Sabr)
                    {
                        TimeSpan d = l[i].Duration;
                        if (d.TotalHours >= 24)
                            l[i].Type = DtWork.Types.Were;
                        else if (l[i].Duration.TotalHours >= 3)
                            l[i].Type = DtWork.Types.Dare;
                    }
                }
                return l;
            }

            /// <summary>
            /// ICC identification of 25 bytes: clock-stop byte, an 8-byte extended serial, an
            /// 8-character approval number, a personaliser byte, a five-byte big-endian id and a
            /// two-byte identifier.
            /// </summary>
            public class CCardIccIdentification
            {
                public byte ClockStop;
                public CSerialNumber CardExtendedSerialNumber;
                public string CardApprovalNumber;
                public byte CardPersonaliserId;
                public ulong EmbedderIcAssemblerId;
                public ushort IcIdentifier;

                /// <summary>
                /// i is a local copy, so these reads do not move Fill's cursor. All the card record
                /// constructors that take int i by value behave this way.
                /// </summary>
                public CCardIccIdentification(byte[] ba, int i)
                {
                    ClockStop = GetByte(ba, ref i);
                    CardExtendedSerialNumber = new CSerialNumber(ba, ref i);
                    CardApprovalNumber = GetString(ba, ref i, 8);
                    CardPersonaliserId = GetByte(ba, ref i);
                    EmbedderIcAssemblerId = GetNumber(ba, ref i, 5);
                    IcIdentifier = (ushort)GetNumber(ba, ref i, 2);
                }
            }

            /// <summary>
            /// Chip identification: two four-byte big-endian numbers.
            /// </summary>
            public class CCardChipIdentification
            {
                public uint IcSerialNumber;
                public uint IcManufacturingReferences;

                public CCardChipIdentification(byte[] ba, int i)
                {
                    IcSerialNumber = (uint)GetNumber(ba, ref i, 4);
                    IcManufacturingReferences = (uint)GetNumber(ba, ref i, 4);
                }
            }

            /// <summary>
            /// Ten-byte application block. Its counts and its activity length set how Fill reads
            /// the event, fault, activity, vehicle and place blocks.
            /// </summary>
            public class CCardApplicationIdentification
            {
                public byte TypeOfTachographCardId;
                public ushort CardStructureVersion;
                public byte NoOfEventsPerType;
                public byte NoOfFaultsPerType;
                public ushort ActivityStructureLength;
                public ushort NoOfCardVehicleRecords;
                public byte NoOfCardPlaceRecords;
                public CCardApplicationIdentification(byte[] ba, int i)
                {
                    TypeOfTachographCardId = GetByte(ba, ref i);
                    CardStructureVersion = (ushort)GetNumber(ba, ref i, 2);
                    NoOfEventsPerType = GetByte(ba, ref i);
                    NoOfFaultsPerType = GetByte(ba, ref i);
                    ActivityStructureLength = (ushort)GetNumber(ba, ref i, 2);
                    NoOfCardVehicleRecords = (ushort)GetNumber(ba, ref i, 2);
                    // The last byte is read directly instead of through GetByte; the step after it
                    // has no effect outside because i is a local copy.
                    NoOfCardPlaceRecords = ba[i];
                    i++;
                }
            }

            /// <summary>
            /// Card and holder identification read back to back, 143 bytes in all: issuing state,
            /// card number, issuing authority, three dates, then surname, first names, BCD birth
            /// date and a two-byte language value.
            /// </summary>
            public class CCardIdentificationMain
            {
                public class CCardIdentification
                {
                    public byte IssuingMemberState;
                    public CCardNumber2 Number;
                    public CName36 IssuingAuthorityName;
                    public DateTime IssueDate;
                    public DateTime ValidityBegin;
                    public DateTime ExpiryDate;
                }

                public class CDriverCardHolderIdentification
                {
                    public CName36 Surname;
                    public CName36 Firstnames;
                    public DateTime BirthDate;
                    public ushort PreferredLanguage;
                }

                public CCardIdentification ci;
                public CDriverCardHolderIdentification di;
                public CCardIdentificationMain(byte[] ba, int i)
                {
                    ci = new CCardIdentification();
                    ci.IssuingMemberState = GetByte(ba, ref i);
                    ci.Number = new CCardNumber2(ba, ref i);
                    ci.IssuingAuthorityName = new CName36(ba, ref i);
                    ci.IssueDate = GetDate(ba, ref i);
                    ci.ValidityBegin = GetDate(ba, ref i);
                    ci.ExpiryDate = GetDate(ba, ref i);
                    di = new CDriverCardHolderIdentification();
                    di.Surname = new CName36(ba, ref i);
                    di.Firstnames = new CName36(ba, ref i);
                    // The birth date is BCD, unlike the other timestamps, and a zero month or day
                    // makes GetDateBcd throw.
                    di.BirthDate = GetDateBcd(ba, ref i);
                    di.PreferredLanguage = (ushort)GetNumber(ba, ref i, 2);
                }
            }

            /// <summary>
            /// Licence record of 53 bytes: a 36-byte authority name, a nation byte and a
            /// 16-character number.
            /// </summary>
            public class CCardDrivingLicenceInfo
            {
                public CName36 DrivingLicenceIssuingAuthority;
                public byte DrivingLicenceIssuingNation;
                public string DrivingLicenceNumber;
                public string DrivingLicenceIssuingNationName { get { return NationDecode(DrivingLicenceIssuingNation); } }
                public string DrivingLicenceIssuingNationNameLoc(int IdLang) { return NationDecode(DrivingLicenceIssuingNation, IdLang); } 

                public CCardDrivingLicenceInfo(byte[] ba, int i)
                {
                    DrivingLicenceIssuingAuthority = new CName36(ba, ref i);
                    DrivingLicenceIssuingNation = GetByte(ba, ref i);
                    DrivingLicenceNumber = GetString(ba, ref i, 16);
                }
            }

            /// <summary>
            /// Card event record of 24 bytes: type, begin, end and a 15-byte registration, which
            /// matches the slot stride Fill uses.
            /// </summary>
            public class CCardEventRecord
            {
                public byte EventType;
                public DateTime EventBeginTime;
                public DateTime EventEndTime;
                public CSpz VehicleRegistrationNumber;
                public string EventTypeName { get { return EventFaultTypeDecode(EventType); } }
                public string EventTypeNameLoc(int IdLang) { return EventFaultTypeDecode(EventType, IdLang); } 

                public CCardEventRecord(byte[] ba, int i)
                {
                    EventType = GetByte(ba, ref i);
                    EventBeginTime = GetDate(ba, ref i);
                    EventEndTime = GetDate(ba, ref i);
                    VehicleRegistrationNumber = new CSpz(ba, ref i);
                }
            }

            /// <summary>
            /// Card fault record, laid out like the event record and also 24 bytes.
            /// </summary>
            public class CCardFaultRecord
            {
                public byte FaultType;
                public DateTime FaultBeginTime;
                public DateTime FaultEndTime;
                public CSpz VehicleRegistrationNumber;
                public string FaultTypeName { get { return EventFaultTypeDecode(FaultType); } }
                public string FaultTypeNameLoc(int IdLang) { return EventFaultTypeDecode(FaultType, IdLang); } 

                public CCardFaultRecord(byte[] ba, int i)
                {
                    FaultType = GetByte(ba, ref i);
                    FaultBeginTime = GetDate(ba, ref i);
                    FaultEndTime = GetDate(ba, ref i);
                    VehicleRegistrationNumber = new CSpz(ba, ref i);
                }
            }

            /// <summary>
            /// One daily record from the cyclic activity area: a 12-byte header, then a list of
            /// two-byte activity changes.
            /// </summary>
            public class CCardActivityDailyRecord
            {
                public ushort ActivityPreviousRecordLength;
                public ushort ActivityRecordLength;
                public DateTime ActivityRecordDate;
                public string ActivityDailyPresenceCounter;
                public ushort ActivityDayDistance;
                public CDtActivities.CDtActivitiesChange[] ActivityChangeInfo;

                /// <summary>
                /// The byte array may be the scratch copy CCardDriverActivity makes for a record
                /// that wraps past the end of the ring, in which case i is 0.
                /// </summary>
                public CCardActivityDailyRecord(byte[] ba, int i)
                {
                    ActivityPreviousRecordLength = (ushort)GetNumber(ba, ref i, 2);
                    ActivityRecordLength = (ushort)GetNumber(ba, ref i, 2);
                    ActivityRecordDate = GetDate(ba, ref i);
                    ActivityDailyPresenceCounter = GetTwoBcd(ba, ref i);
                    ActivityDayDistance = (ushort)GetNumber(ba, ref i, 2);
                    // The change count comes from the record length minus the 12-byte header, in
                    // two-byte steps. Example: a length of 20 gives (20 − 12) / 2 = 4 changes.
                    ActivityChangeInfo = new CDtActivities.CDtActivitiesChange[(ActivityRecordLength - 12) / 2];
                    for (int j = 0; j < ActivityChangeInfo.Length; j++)
                        ActivityChangeInfo[j] = new CDtActivities.CDtActivitiesChange(ba, ref i);
                }
            }

            /// <summary>
            /// Reads the cyclic activity area from the oldest record to the newest, following the
            /// two pointers. Records may wrap from the end of the area back to its start.
            /// </summary>
            public class CCardDriverActivity
            {
                public ushort ActivityPointerOldestDayRecord;
                public ushort ActivityPointerNewestRecord;
                public List<CCardActivityDailyRecord> ActivityDailyRecord;

				/// <summary>
				/// i is the offset of the two pointers; inext is the first byte after the cyclic
				/// area and marks where it wraps.
				/// </summary>
				public CCardDriverActivity(byte[] ba, int i, int inext)
				{
					ActivityPointerOldestDayRecord = (ushort)GetNumber(ba, ref i, 2);
					ActivityPointerNewestRecord = (ushort)GetNumber(ba, ref i, 2);
					// i0 is the start of the cyclic area right after the pointers, and size is its
					// length. Both pointers are offsets from i0.
					int i0 = i;
                    int size = inext - i0;
                    // A pointer at or beyond the area length cannot name a record, so parsing
                    // stops with an exception.
                    if (ActivityPointerOldestDayRecord >= size || ActivityPointerNewestRecord >= size)
                        throw new Exception("Activity pointer out of range");
                    // in0 is the absolute start of the newest record and is0 that of the oldest;
                    // reading starts at is0.
                    int in0 = i + ActivityPointerNewestRecord;
                    i += ActivityPointerOldestDayRecord;
                    int is0 = i;
                    int read = 0;
					ActivityDailyRecord = new List<CCardActivityDailyRecord>();
                    // Without wrap (in0 ≥ is0) it reads while i ≤ in0. With wrap (in0 < is0) it
                    // first reads onward from is0 (the Count == 0 test admits the record at is0),
                    // then continues after the cursor wraps below is0 until it passes in0.
                    // Example: area 100–1100, oldest at 900 and newest at 300: it reads from 900
                    // up to 1100, wraps, and stops after 300.
                    while (i <= in0 || (in0 < is0 && (i > is0 || (i == is0 && ActivityDailyRecord.Count == 0))))
                    {
                        CCardActivityDailyRecord a;
                        ushort l;
                        // Peeks at the length field at offset 2 of the record. If the record
                        // starts exactly at inext, that field is at i0 + 2; if only two bytes
                        // remain before inext, the length field is the first two bytes of the
                        // area.
                        if (i == inext)
                            l = (ushort)GetNumber2(ba, i0 + 2, 2);
                        else if (i + 2 == inext)
                            l = (ushort)GetNumber2(ba, i0, 2);
                        else
                            l = (ushort)GetNumber2(ba, i + 2, 2);
                        // A record that runs past inext is joined into a scratch array. Example:
                        // area 100–1100 and a record at 1090 with length 30 take 10 bytes from
                        // 1090 and 20 from 100.
                        if (i + l > inext)
                        {
                            byte[] ba2 = new byte[l];
                            Array.Copy(ba, i, ba2, 0, inext - i);
                            Array.Copy(ba, i0, ba2, inext - i, l - inext + i);
                            a = new CCardActivityDailyRecord(ba2, 0);
                        }
                        else
                            a = new CCardActivityDailyRecord(ba, i);
                        ActivityDailyRecord.Add(a);
                        // The running total stops the loop with an exception once the record
                        // lengths add up to more than the area, so bad pointers cannot make it
                        // read forever.
                        read += a.ActivityRecordLength;
                        if (read > size)
                            throw new Exception("Activity records exceed structure length");
                        i += a.ActivityRecordLength;
                        // Wraps the cursor by the area length. In the example above, 1090 + 30 =
                        // 1120 becomes 120.
                        if (i > inext)
                            i += (i0 - inext);
                    }
				}
            }

            /// <summary>
            /// Vehicle-used record of 31 bytes: two three-byte odometers, first and last use, a
            /// nation byte, one skipped byte, a 13-character registration and a two-byte BCD
            /// counter string.
            /// </summary>
            public class CCardVehicleRecord
            {
                public uint VehicleOdometerBegin;
                public uint VehicleOdometerEnd;
                public DateTime VehicleFirstUse;
                public DateTime VehicleLastUse;
                public byte VehicleRegistrationNation;
                public string VehicleRegistrationNumber;
                public string DataBlockCounter;
                public string VehicleRegistrationNationName { get { return NationDecode(VehicleRegistrationNation); } }
                public string VehicleRegistrationNationNameLoc(int IdLang) { return NationDecode(VehicleRegistrationNation, IdLang); } 

                public CCardVehicleRecord(byte[] ba, ref int i)
                {
                    VehicleOdometerBegin = (uint)GetNumber(ba, ref i, 3);
                    VehicleOdometerEnd = (uint)GetNumber(ba, ref i, 3);
                    VehicleFirstUse = GetDate(ba, ref i);
                    VehicleLastUse = GetDate(ba, ref i);
                    VehicleRegistrationNation = GetByte(ba, ref i);
                    // The byte after the nation is skipped; CSpz would keep it as Codepage.
                    i++;
                    VehicleRegistrationNumber = GetString(ba, ref i, 13);
                    DataBlockCounter = GetTwoBcd(ba, ref i);
                }
            }

            /// <summary>
            /// Vehicle list stored as a ring, read in stored order and placed so that the record
            /// after the newest lands at index 0 and the newest at the last index.
            /// </summary>
            public class CCardVehiclesUsed
            {
                public ushort VehiclePointerNewestRecord;
                public CCardVehicleRecord[] CardVehicleRecords;

                public CCardVehiclesUsed(byte[] ba, int i, ushort no)
                {
                    VehiclePointerNewestRecord = (ushort)GetNumber(ba, ref i, 2);
                    CardVehicleRecords = new CCardVehicleRecord[no];
                    // Example: with no = 5 and pointer 2, stored record 2 goes to index 4 (the
                    // newest, last), record 3 to 0 and record 0 to 2.
                    for (int j = 0; j < no; j++)
                        CardVehicleRecords[(j + no - VehiclePointerNewestRecord - 1) % no] = new CCardVehicleRecord(ba, ref i);
                }
            }

            /// <summary>
            /// Ten-byte place record: entry time, entry type, country, region and a three-byte
            /// odometer.
            /// </summary>
            public class CCardPlaceRecord
            {
                public DateTime EntryTime;
                public byte EntryTypeDailyWorkPeriod;
                public byte DailyWorkPeriodCountry;
                public byte DailyWorkPeriodRegion;
                public uint VehicleOdometerValue;
                public string EntryTypeDailyWorkPeriodName { get { return EntryTypeDecode(EntryTypeDailyWorkPeriod); } }
                public string EntryTypeDailyWorkPeriodNameLoc(int IdLang) { return EntryTypeDecode(EntryTypeDailyWorkPeriod, IdLang); }
                public string DailyWorkPeriodCountryName { get { return NationDecode(DailyWorkPeriodCountry); } }
                public string DailyWorkPeriodCountryNameLoc(int IdLang) { return NationDecode(DailyWorkPeriodCountry, IdLang); } 
                public string DailyWorkPeriodRegionName { get { return RegionDecode(DailyWorkPeriodRegion); } }

                public CCardPlaceRecord(byte[] ba, ref int i)
                {
                    EntryTime = GetDate(ba, ref i);
                    EntryTypeDailyWorkPeriod = GetByte(ba, ref i);
                    DailyWorkPeriodCountry = GetByte(ba, ref i);
                    DailyWorkPeriodRegion = GetByte(ba, ref i);
                    VehicleOdometerValue = (uint)GetNumber(ba, ref i, 3);
                }
            }

            /// <summary>
            /// Place list stored as a ring with a one-byte newest pointer and placed by the same
            /// rule as CCardVehiclesUsed, so the newest ends last.
            /// </summary>
            public class CCardPlaceDailyWorkPeriod
            {
                public byte PlacePointerNewestRecord;
                public CCardPlaceRecord[] PlaceRecords;

                public CCardPlaceDailyWorkPeriod(byte[] ba, int i, byte no)
                {
                    PlacePointerNewestRecord = GetByte(ba, ref i);
                    PlaceRecords = new CCardPlaceRecord[no];
                    // Example: no = 4 and pointer 3 give (0 + 4 − 3 − 1) % 4 = 0, so the stored
                    // order is kept and record 3, the newest, is last.
                    for (int j = 0; j < no; j++)
                        PlaceRecords[(j + no - PlacePointerNewestRecord - 1) % no] = new CCardPlaceRecord(ba, ref i);
                }
            }

            /// <summary>
            /// Current-use record: session open time, a nation byte, one skipped byte and a
            /// 13-character registration.
            /// </summary>
            public class CCardCurrentUse
            {
                public DateTime SessionOpenTime;
                public byte VehicleRegistrationNation;
                public string VehicleRegistrationNumber;
                public string VehicleRegistrationNationName { get { return NationDecode(VehicleRegistrationNation); } }
                public string VehicleRegistrationNationNameLoc(int IdLang) { return NationDecode(VehicleRegistrationNation, IdLang); } 

                public CCardCurrentUse(byte[] ba, int i)
                {
                    SessionOpenTime = GetDate(ba, ref i);
                    VehicleRegistrationNation = GetByte(ba, ref i);
                    // The byte between the nation and the registration is stepped over and not
                    // stored.
                    i++;
                    VehicleRegistrationNumber = GetString(ba, ref i, 13);
                }
            }

            /// <summary>
            /// Control activity record of 46 bytes: control type, control time, card number,
            /// vehicle registration, and the begin and end of the download period.
            /// </summary>
            public class CCardControlActivityDataRecord
            {
                public byte ControlType;
                public DateTime ControlTime;
                public CCardNumber CardNumber;
                public CSpz VehicleRegistrationNumber;
                public DateTime ControlDownloadPeriodBegin;
                public DateTime ControlDownloadPeriodEnd;

                public CCardControlActivityDataRecord(byte[] ba, int i)
                {
                    ControlType = GetByte(ba, ref i);
                    ControlTime = GetDate(ba, ref i);
                    CardNumber = new CCardNumber(ba, ref i);
                    VehicleRegistrationNumber = new CSpz(ba, ref i);
                    ControlDownloadPeriodBegin = GetDate(ba, ref i);
                    ControlDownloadPeriodEnd = GetDate(ba, ref i);
                }
            }

            /// <summary>
            /// Card specific-condition record of 5 bytes: a four-byte time and a type byte. Fill
            /// keeps only slots whose type byte is nonzero.
            /// </summary>
            public class CCardSpecificConditionRecord
            {
                public DateTime EntryTime;
                public byte SpecificConditionType;
                public string SpecificConditionTypeName { get { return SpecificConditionTypeDecode(SpecificConditionType); } }
                public string SpecificConditionTypeNameLoc(int IdLang) { return SpecificConditionTypeDecode(SpecificConditionType, IdLang); } 

                /// <summary>
                /// Reads 5 bytes from i; the type byte at offset 4 is the one Fill tests before
                /// building the record.
                /// </summary>
                public CCardSpecificConditionRecord(byte[] ba, int i)
                {
                    EntryTime = GetDate(ba, ref i);
                    SpecificConditionType = GetByte(ba, ref i);
                }
            }
        }
    }
}
