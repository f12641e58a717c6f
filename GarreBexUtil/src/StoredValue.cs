using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;

namespace GarreBex.Util
{
    /// <summary>
    /// A measured value as instruments and the database keep it in text: an optional relation
    /// symbol, the number and the unit, e.g. "0.05Ohm", "&gt;19.99MOhm", "30mA". A text without a
    /// number holds only the unit ("Ohm"); text that is not a number (e.g. "---") is kept as
    /// StringValue. The stored text always uses '.' as the decimal separator.
    /// </summary>
    public class StoredValue : IEditableObject
    {
        private static readonly Regex valueRegex = new Regex(
            @"^\s*(?<symbol>[<>=~]*)\s*(?<value>[-+]?(\d+([.,]\d*)?|[.,]\d+))?\s*(?<unit>.*?)\s*$",
            RegexOptions.Compiled | RegexOptions.Singleline);

        private string symbol;
        private float floatValue;
        private string stringValue = string.Empty;
        private int decimals = -1;
        private MUnit unit = new MUnit();
        private StoredValue backup;

        public StoredValue()
        {
        }

        /// <summary>Parses "symbol number unit"; a text with no number is taken as the unit.</summary>
        public StoredValue(string text)
        {
            Match match = valueRegex.Match(text ?? string.Empty);
            symbol = match.Groups["symbol"].Value.Length > 0 ? match.Groups["symbol"].Value : null;
            unit = new MUnit(match.Groups["unit"].Value);
            setValueText(match.Groups["value"].Value);
        }

        /// <summary>
        /// Parses a value whose number part may consist of the separator character (e.g. "---Ohm"
        /// with '-'): the leading run of symbols, digits, decimal points and separators is the
        /// value text, the rest the unit.
        /// </summary>
        public StoredValue(string text, char separator)
        {
            text = (text ?? string.Empty).Trim();
            int i = 0;
            while (i < text.Length && "<>=~".IndexOf(text[i]) >= 0)
                i++;
            symbol = i > 0 ? text.Substring(0, i) : null;
            int start = i;
            while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.' || text[i] == ',' || text[i] == separator))
                i++;
            unit = new MUnit(text.Substring(i).Trim());
            setValueText(text.Substring(start, i - start));
        }

        public StoredValue(float value, string unit)
        {
            this.unit = new MUnit(unit);
            FloatValue = value;
        }

        /// <summary>True when a number (or a value text) is held, not only a unit.</summary>
        public bool HasValue
        {
            get { return stringValue.Length > 0; }
        }

        public float FloatValue
        {
            get { return floatValue; }
            set
            {
                floatValue = value;
                decimals = -1;
                stringValue = value.ToString("R", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>The value text as read (or as written for a computed value).</summary>
        public string StringValue
        {
            get { return stringValue; }
        }

        /// <summary>Relation symbol before the number ("&lt;", "&gt;"), or null.</summary>
        public string Symbol
        {
            get { return symbol; }
            set { symbol = value; }
        }

        public MUnit Unit
        {
            get { return unit; }
            set { unit = value ?? new MUnit(); }
        }

        private void setValueText(string text)
        {
            stringValue = text;
            string number = text.Replace(',', '.');
            float parsed;
            if (float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                floatValue = parsed;
                int point = number.IndexOf('.');
                decimals = point < 0 ? 0 : number.Length - point - 1;
            }
            else
            {
                floatValue = 0f;
                decimals = -1;
            }
        }

        private string valueText(CultureInfo culture)
        {
            if (decimals >= 0)
                return floatValue.ToString("F" + decimals, culture);
            float parsed;
            if (float.TryParse(stringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
                return parsed.ToString(culture);
            return stringValue;
        }

        /// <summary>The stored text form: symbol, number with '.', unit.</summary>
        public override string ToString()
        {
            return ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The text form with the number written in the culture's format.</summary>
        public string ToString(CultureInfo culture)
        {
            return symbol + (HasValue ? valueText(culture) : string.Empty) + unit.AsciiDisplay;
        }

        /// <summary>The stored text form with the number rounded to the given decimals.</summary>
        public string ToString(int decimals)
        {
            if (!HasValue)
                return ToString();
            return symbol + floatValue.ToString("F" + decimals, CultureInfo.InvariantCulture) + unit.AsciiDisplay;
        }

        /// <summary>A stored value text written for display in a culture; text that holds no number is returned unchanged.</summary>
        public static string Format(string value, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(value))
                return value;
            StoredValue storedValue = new StoredValue(value);
            if (storedValue.decimals < 0)
                return value;
            return storedValue.ToString(culture);
        }

        /// <summary>Ratio first / second of the two values, both taken in their base units (mA vs A...).</summary>
        public static double CalculateRatio(StoredValue first, StoredValue second)
        {
            return (first.floatValue * first.unit.Factor) / (second.floatValue * second.unit.Factor);
        }

        /// <summary>Multiplies by a factor text such as "2", "0.5" or "X5" (letters before the number are ignored).</summary>
        public static StoredValue operator *(StoredValue value, string factor)
        {
            StoredValue f = new StoredValue((factor ?? string.Empty).TrimStart('X', 'x', '*', ' '));
            StoredValue result = value.copy();
            result.FloatValue = value.floatValue * f.floatValue;
            return result;
        }

        public static StoredValue operator /(StoredValue value, int divisor)
        {
            StoredValue result = value.copy();
            result.FloatValue = value.floatValue / divisor;
            return result;
        }

        private StoredValue copy()
        {
            StoredValue clone = (StoredValue)MemberwiseClone();
            clone.backup = null;
            return clone;
        }

        public void BeginEdit()
        {
            if (backup == null)
                backup = copy();
        }

        public void CancelEdit()
        {
            if (backup == null)
                return;
            symbol = backup.symbol;
            floatValue = backup.floatValue;
            stringValue = backup.stringValue;
            decimals = backup.decimals;
            unit = backup.unit;
            backup = null;
        }

        public void EndEdit()
        {
            backup = null;
        }
    }
}
