using System;
using System.Collections.Generic;
using System.Text;
using GarreBex.Util;
using GarreBex.InstrumentPlugins.PAT;
using System.Text.RegularExpressions;

namespace GarreBex.InstrumentPlugins.PAT
{
    public static class PATUtility
    {
        readonly static String nullDate = "00-00-0000";

        /// <summary>
        /// Converts DateTime? to string for a time and date.
        /// </summary>
        public static string DateTimeToTimeDateString(DateTime? dateTime)
        {
            if (!dateTime.HasValue)
                return nullDate;
            // This format has no invariant culture and ends in a trailing space.
            return dateTime.Value.ToString("HH:mm dd.MM.yyyy ");
        }

        /// <summary>
        /// Converts DateTime? to string for a date.  Handles nulls.
        /// </summary>
        public static string DateTimeToDateString(DateTime? dateTime)
        {
            if (!dateTime.HasValue)
                return nullDate;
            return dateTime.Value.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void applyMultiplier(Function function)
        {
            Parameter multiplier = function.Parameters["Multiplier"];
            if (multiplier != null)
            {
                // Only the first limit result is scaled, and the result is rounded to two places.
                StoredValue results = new StoredValue(function.LimitResultsCollection[0].Limit1) * multiplier.Value;

                function.LimitResultsCollection[0].Limit1 = results.ToString(2);
                // The multiplier is removed after use, so calling this again will not scale Limit1
                // twice.
                function.Parameters.Remove(multiplier);
            }
        }


        public static void appendAdditionalProperty(StringBuilder s, Appliance appliance, String propertyName)
        {
            // A missing property is still appended as a terminated null, so the field positions
            // stay aligned.
            if(appliance.AdditionalProperties.ContainsKey(propertyName))
                s.Append(MString.Terminate(appliance.AdditionalProperties[propertyName]));
            else
                s.Append(MString.Terminate(null));
        }


        /// <summary>
        /// Subtract each byte from 0xFFFF, return the result (used for calculating PAT checksums)
        /// </summary>
        public static Int32 calculateChecksum(Byte[] data)
        {
            // The value starts at 0xFFFF and is kept to the 16 bits the record holds. For example,
            // bytes 0x01 and 0x02 give 0xFFFC.
            Int32 checksum = 0xFFFF;
            
            for (int i = 0; i < data.Length; i++)
            {
                checksum -= data[i];
            }
            return checksum & 0xFFFF;
        }

        public static void addAdditionalProperty(Appliance appliance, Match match, String groupName)
        {
            String additionalProperty = MString.GetGroupText(match, groupName);
            // Empty or missing group text is skipped. Add throws if the same property name is
            // already stored.
            if (!String.IsNullOrEmpty(additionalProperty))
                appliance.AdditionalProperties.Add(groupName, additionalProperty);
        }

        /// <summary>
        /// Check to see if checksum of the data portion of the array is 
        /// identical to the last portion of the byte array (used for validating replies).
        /// </summary>
        public static Boolean isChecksumCorrect(Byte[] data)
        {
            // The last two bytes hold the expected checksum and the rest is the data it covers, so
            // replies shorter than two bytes cannot be checked.
            Int32 expectedChecksum = MString.Convert256ToDecimal(data, data.Length - 2).Value;            
            Byte[] substr = new Byte[data.Length - 2];
            Array.Copy(data, substr, data.Length - 2);
            Int32 calcChecksum = calculateChecksum(substr);
            return (expectedChecksum == calcChecksum);
        }
    }
}
