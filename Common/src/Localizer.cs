/*
 * Loads message texts for one language from the database into a hashtable keyed by integer ID,
 * then answers lookups against it. Each constructor runs Localizer_Init, which fills either a
 * table shared by all instances or one owned by this instance. Localize and Contains read
 * whichever table boStaticHT selects. The GetString overloads build on Localize, adding format
 * arguments or pulling an ID off the front of a message. ShowException logs an exception and can
 * show it in a message box.
 */
namespace Common {
   using System;
   using System.Collections.Generic;
   using System.Collections;
   using System.Windows.Forms;
   using System.Data;

   using static CommonObjects;

   public class Localizer {

      /// <summary>
      /// Set true once the query returns, before rows are copied in, so a failure while adding rows
      /// still leaves it true with a partial table.
      /// </summary>
      public bool IsReady = false;
      public bool ShowID = false;
      /// <summary>
      /// Selects the shared HT_Localize_ID over the per-instance HT_Localize for every load and
      /// lookup.
      /// </summary>
      private bool boStaticHT = false;

      private Hashtable HT_Localize = new Hashtable();
      /// <summary>
      /// Shared by every instance, so an instance that loads into it clears and replaces what any
      /// other instance loaded.
      /// </summary>
      private static Hashtable HT_Localize_ID = new Hashtable();

      /// <summary>
      /// Leaves IsReady false and the instance table empty, so every lookup returns its default
      /// string.
      /// </summary>
      public Localizer() { }

        /// <summary>
        /// General Localization with basic parameters.
        /// </summary>
        /// <param name="DBCP">Database Object.</param>
        public Localizer(DB_CP DBCP) {
         Localizer_Init(DBCP, DBCP.LangID, -1, -1, true);
      }

      public Localizer(DB_CP DBCP, int LanguageNumber) {
         Localizer_Init(DBCP, LanguageNumber, -1, -1, true);
      }

      public Localizer(DB_CP DBCP, int LanguageNumber, int ID_From, int ID_To) {
         Localizer_Init(DBCP, LanguageNumber, ID_From, ID_To, true);
      }

      public Localizer(DB_CP DBCP, int LanguageNumber, int ID_From, int ID_To, bool boStaticHT) {
         Localizer_Init(DBCP, LanguageNumber, ID_From, ID_To, false);
      }

      private void Localizer_Init(DB_CP DBCP, int LanguageNumber, int ID_From, int ID_To, bool _boStaticHT) {
         ETSQLClass ETSQL_OB = new ETSQLClass();
         IsReady = false;
         boStaticHT = _boStaticHT;

         DataView DV = null;
         try {
            // The optional range arguments are left out of the call when passed as -1.
            DV = ETSQL_OB.GetDV(DBCP, string.Format("execute etuser.Message_Get @id_lang = {0}{1}{2}", LanguageNumber, (ID_From == -1 ? string.Empty : ", @id_from = " + ID_From.ToString()), (ID_To == -1 ? string.Empty : ", @id_to = " + ID_To.ToString())), ProcType.OutputTable);
            IsReady = true;

            if (boStaticHT) {
               HT_Localize_ID.Clear();
               for (int i = 0; i < DV.Count; i++) {
                  // Add throws on a repeated ID, which the empty catch swallows, leaving only the
                  // rows before it.
                  HT_Localize_ID.Add(Convert.ToInt32(DV[i]["ID"]), Convert.ToString(DV[i]["Message"]));
               }
            } else {
               HT_Localize.Clear();
               for (int i = 0; i < DV.Count; i++) {
                  HT_Localize.Add(Convert.ToInt32(DV[i]["ID"]), Convert.ToString(DV[i]["Message"]));
               }
            }
         } catch (Exception) { }
      }


      public bool Contains(int key) {
         if (boStaticHT)
            return HT_Localize_ID.Contains(key);
         else
            return HT_Localize.Contains(key);
      }

      /// <summary>
      /// Standard Localizator.
      /// </summary>
      /// <param name="Key">Key to String.</param>
      /// <param name="OutputString">Output.</param>
      /// <param name="DefString">String if no localize.</param>
      /// <returns>True if localized.</returns>
      public bool Localize(int Key, ref string OutputString, string DefString) {
         if (boStaticHT) {
            if (HT_Localize_ID.Contains(Key)) {
               // Turns the two-character text sequences backslash-r and backslash-n stored in the
               // message into a real line break.
               OutputString = Convert.ToString(HT_Localize_ID[Key]).Replace(@"\r\n", "\r\n");
               return true;
            } else {
               OutputString = DefString;
               return false;
            }
         } else {
            if (HT_Localize.Contains(Key)) {
               OutputString = Convert.ToString(HT_Localize[Key]).Replace(@"\r\n", "\r\n");
               return true;
            } else {
               OutputString = DefString;
               return false;
            }
         }
      }

        /// <summary>
        /// Returns only localized string.
        /// </summary>
        /// <param name="ID">Localization ID number.</param>
        /// <param name="DefString">Default string.</param>
        /// <returns>Localized string.</returns>
      public string GetString(int ID, string DefString) {
         string outstring = string.Empty;
         // A leading '#' means "#format|arg1|arg2": the first part is the default format and the
         // rest are arguments. For "#Hi {0}|Bob", Parts[0] is "Hi {0}" and the arguments become
         // ["Bob"].
         if (DefString.StartsWith("#")) {
            try {
               DefString = DefString.Remove(0, 1);
               var Parts = DefString.Split('|');
               Localize(ID, ref outstring, Parts[0]);
               if (ShowID)
                  outstring = ID.ToString() + " - " + outstring;
               // Removing "format|" leaves only the arguments. Without any '|', nothing is removed
               // and the whole string becomes one argument.
               return string.Format(outstring, DefString.Replace(Parts[0] + "|", "").Split('|'));
            } catch {
               // A bad format or index returns the text with the '#' already removed.
               return DefString;
            }
         } else {
            Localize(ID, ref outstring, DefString);
            if (ShowID)
               outstring = ID.ToString() + " - " + outstring;
            return outstring;
         }
      }

      public string GetString(string DefString) {
         try {
            int ID;
            int StartPoint;
            // Expects "NNNNN - text". For "12345 - Error", ID is 12345 and "Error" is the default.
            // With "ORA-", parsing starts 11 characters in.
            if (DefString.StartsWith("ORA-"))
               StartPoint = 4 + 7;
            else StartPoint = 0;
            ID = int.Parse(DefString.Substring(StartPoint, 5));
            if (DefString.Substring(StartPoint + 5, 3) != " - ")
               return DefString;
            return GetString(ID, DefString.Substring(StartPoint + 8));

         } catch (Exception) {
            // Strings that are too short or have a non-numeric ID fall through here unchanged.
            return DefString;
         }
      }


        /// <summary>
        /// Exssception Window.
        /// </summary>
        /// <param name="ex">Exception object.</param>
        public void ShowException(Exception ex) {
         ShowException(ex, false);
      }

        /// <summary>
        /// Exssception Window.
        /// </summary>
        /// <param name="ex">Exception object.</param>
        /// <param name="LogOnly">If True then exception save to log.</param>
        public void ShowException(Exception ex, bool LogOnly) {
         ShowException(string.Empty, ex, LogOnly, MessageBoxIcon.None);
      }

        /// <summary>
        /// Exssception Window.
        /// </summary>
        /// <param name="ex">Exception object.</param>
        /// <param name="MBI">Alert icon.</param>
        public void ShowException(Exception ex, MessageBoxIcon MBI) {
         ShowException(string.Empty, ex, false, MBI);
      }

        /// <summary>
        /// Exssception Window.
        /// </summary>
        /// <param name="message">Additional message.</param>
        /// <param name="ex">Exception object.</param>
        /// <param name="LogOnly">If True then exception save to log.</param>
        /// <param name="MBIcon">Alert icon.</param>
        public void ShowException(string message, Exception ex, bool LogOnly, MessageBoxIcon MBIcon) {
         var E = ex.Message;
         // A message starting with '@' is not logged, and only the text after the '@' is shown.
         // Other messages, including empty ones, are traced with their stack.
         if (ex.Message.Length > 0 && ex.Message[0] == '@') {
            E = ex.Message.Substring(1);
         } else {
            VTrace.TraceTimeMain("Exceptions.txt", "{0}{1} - {2}", message, ex.Message, ex.StackTrace);
         }
         if (!LogOnly)
            MessageBox.Show(GetString(E), "", MessageBoxButtons.OK, MBIcon);
      }

      //Static. See description in non-static methods.

      public static void ShowExceptionS(Exception ex) {
         ShowExceptionS(ex, false);
      }

      public static void ShowExceptionS(Exception ex, bool LogOnly) {
         ShowExceptionS(string.Empty, ex, LogOnly);
      }

      public static void ShowExceptionS(string message, Exception ex, bool LogOnly) {
         var E = ex.Message;
         // Same '@' rule as the instance version, but the shown message box text is not localized.
         if (ex.Message.Length == 0 || ex.Message[0] != '@') {
            VTrace.TraceTimeMain("Exceptions.txt", "{0}{1} - {2}", message, ex.Message, ex.StackTrace);
         } else {
            E = ex.Message.Substring(1);
         }
         if (!LogOnly)
            MessageBox.Show(E);
      }

   }
}
