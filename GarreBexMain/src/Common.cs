/*
 * Shared static helpers for the main application. They turn Status and CheckBoxStatus values into
 * localized text and back through the resource manager, build lookup lists of those values, and
 * pick display colors. They also read the current Windows user name, set the thread culture from
 * the registry, translate resource keys with fallbacks, and map a bool to ThreeStateStatus.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Security.Principal;
using System.Threading;
using System.Globalization;
using System.Drawing;
using NLog;

using GarreBex.InstrumentPlugins;
using GarreBex.BusinessLayer;
using GarreBex.Util;
using GarreBex.Main.Properties;

namespace GarreBex.Main {
    public static class Common {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #region Status strings/enum methods
        public static string GetStatusText(short status) {
            return EnumToHumanReadableConverter.StringFor((Status)status, Res.ResourceManager);
        }

        public static string GetCheckBoxStatusText(short status) {
            return EnumToHumanReadableConverter.StringFor((CheckBoxStatus)status, Res.ResourceManager);
        }

        /// <summary>
        /// The text must be a number, because short.Parse throws on anything else or on a value out
        /// of range.
        /// </summary>
        public static string GetCheckBoxStatusText(string status) {
            return GetCheckBoxStatusText(short.Parse(status));
        }


        public static string GetStatusText(Status status) {
            return GetStatusText((short)status);
        }

        public static string GetCheckBoxTypeText(CheckBoxTypes type) {
            return EnumToHumanReadableConverter.StringFor(type, Res.ResourceManager);
        }

        /// <summary>
        /// Reverse lookup from localized text to enum value, using the same resource manager that
        /// produced the text.
        /// </summary>
        public static Status GetStatusEnum(string s) {
            return (Status)EnumToHumanReadableConverter.GetEnumFor(s, typeof(Status), Res.ResourceManager);
        }

        public static CheckBoxStatus GetCheckBoxStatusEnum(string s) {
            return (CheckBoxStatus)EnumToHumanReadableConverter.GetEnumFor(s, typeof(CheckBoxStatus), Res.ResourceManager);
        }

        /// <summary>
        /// Builds a two-column table for binding, with the localized text as Display and the
        /// numeric value as Id, one row per CheckBoxStatus value in Enum.GetValues order. Each
        /// value and its text are also written to the console.
        /// </summary>
        public static DataTable GetChechBoxStatusValues() {
            DataTable values = new DataTable();
            DataColumn display = new DataColumn("Display", typeof(string));
            DataColumn id = new DataColumn("Id", typeof(int));
            values.Columns.Add(display);
            values.Columns.Add(id);

            Array array = Enum.GetValues(typeof(CheckBoxStatus));
            int count = 0;
            foreach (CheckBoxStatus item in array) {
                values.Rows.Add(values.NewRow());
                values.Rows[count][0] = GetCheckBoxStatusText((short)item);
                values.Rows[count][1] = (short)item;
                Console.WriteLine(((short)item).ToString());
                Console.WriteLine(GetCheckBoxStatusText((short)item));
                count++;
            }

            return values;
        }

        /// <summary>
        /// Localized text of each CheckBoxTypes value, in Enum.GetValues order.
        /// </summary>
        public static List<string> GetChechBoxTypesValues() {
            List<string> values = new List<string>();

            Array array = Enum.GetValues(typeof(CheckBoxTypes));
            foreach (CheckBoxTypes item in array) {
                values.Add(GetCheckBoxTypeText(item));
            }

            return values;
        }

        /// <summary>
        /// NONE and any value not listed return null, so the caller keeps its default color.
        /// </summary>
        public static Color? GetStatusColor(short testStatus) {
            switch ((Status)testStatus) {
                case Status.NA:
                    return Color.Green;
                case Status.Fail:
                    return Color.Red;
                case Status.Duplicate:
                    return Color.Magenta;

                case Status.Pass:
                    return Color.LightGreen;
                case Status.Aborted:
                    return Color.LightSkyBlue;
                case Status.NONE:
                default:
                    return null;
            }
        }

        public static Color? GetCheckBoxStatusColor(short testStatus) {
            switch ((CheckBoxStatus)testStatus) {
                case CheckBoxStatus.PASS:
                    return Color.Green;
                case CheckBoxStatus.FAIL:
                    return Color.Red;
                case CheckBoxStatus.DUP:
                    return Color.Magenta;
                case CheckBoxStatus.UNTESTED:
                default:
                    return null;
            }
        }



        #endregion String/enum

        public static string CurrentUserName {
            get {
                WindowsIdentity Current = WindowsIdentity.GetCurrent();
                string userName = string.Empty;
                try {
                    int index = Current.Name.IndexOf('\\') + 1;
                    userName = Current.Name.Substring(index);
                } catch {
                    //giving string.empty if could not parse
                }
                return userName;
            }
        }

        #region Translation methods
        /// <summary>
        /// An empty culture string produces the invariant culture, whose Name is empty, so fr-FR is
        /// used instead. An unknown culture name makes the CultureInfo constructor throw, and
        /// nothing here catches it.
        /// </summary>
        public static void SetCurrentCulture() {
            string culture = RegistrySettings.GetCulture();
            CultureInfo userCulture = new CultureInfo(culture);
            if (!string.IsNullOrEmpty(userCulture.Name)) {
                Thread.CurrentThread.CurrentUICulture = userCulture;
                Thread.CurrentThread.CurrentCulture = userCulture;
            } else {
                string defaultCulture = "fr-FR";
                Thread.CurrentThread.CurrentCulture = new CultureInfo(defaultCulture);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(defaultCulture);
            }
        }

        /// <summary>
        /// An empty key returns an empty string; a key with no resource returns the key itself and
        /// is logged.
        /// </summary>
        public static string Translate(string resourceName) {
            if (string.IsNullOrEmpty(resourceName)) {
                return string.Empty; //in order to avoid exception
            }
            string translatedString = Res.ResourceManager.GetString(resourceName);
            if (string.IsNullOrEmpty(translatedString)) {
                translatedString = resourceName;
                //notify about missing resourceString
                notify(resourceName);
            }

            return translatedString;
        }

        /// <summary>
        /// The alternative text is returned both for an empty key and for a key with no resource.
        /// </summary>
        public static string Translate(string resourceName, string alternativeText) {
            if (string.IsNullOrEmpty(resourceName)) {
                return alternativeText;
            }
            string translatedString = Res.ResourceManager.GetString(resourceName);
            if (string.IsNullOrEmpty(translatedString)) {
                translatedString = alternativeText;
                //notify about missing resourceString
                notify(resourceName);
            }

            return translatedString;
        }

        /// <summary>
        /// Conditional("DEBUG") drops calls to this method unless the caller is built with DEBUG
        /// defined, so missing-resource traces appear only in debug builds.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private static void notify(string resourceName) {
            logger.Trace("Resource not available for '{0}'.", resourceName);
        }

        /// <summary>
        /// A fixed list of seven cultures, created anew on each call; fr-FR is listed first and is
        /// also the fallback used by SetCurrentCulture.
        /// </summary>
        public static List<CultureInfo> GetSupportedCultures() {
            return new List<CultureInfo>() {
                new CultureInfo("fr-FR"),
                new CultureInfo("de-DE"),
                new CultureInfo("en-GB"),
                new CultureInfo("en-AU"),
                new CultureInfo("en-NZ"),
                new CultureInfo("en-US"),
                new CultureInfo("it-IT")
            };
        }

        #endregion

        #region New Result System
        public static ThreeStateStatus GetThreeStateStatus(bool success) {
            if (!(success)) {
                return ThreeStateStatus.Failure;
            } else {
                return ThreeStateStatus.Success;
            }
        }
        #endregion
    }
}
