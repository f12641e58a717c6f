/*
 * Two format providers for composite formatting that act on each argument: TranslationInfo passes
 * string arguments through Common.Translate, and StatusStringInfo turns Status values and short
 * codes into status text. Each returns itself only when asked for ICustomFormatter, and formats
 * other IFormattable arguments with the given format string.
 */
using System;
using GarreBex.InstrumentPlugins;

namespace GarreBex.Main.CustomFormatters
{
    public class TranslationInfo : IFormatProvider, ICustomFormatter
    {
        public static TranslationInfo Create()
        {
            return new TranslationInfo();
        }
        #region IFormatProvider Members

        public object GetFormat(Type formatType)
        {
            // Returning itself for ICustomFormatter makes composite formatting call Format for
            // every argument; returning null for other types, such as NumberFormatInfo, leaves
            // numbers and dates on the current culture.
            if (typeof(ICustomFormatter).Equals(formatType))
            {
                return this;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region ICustomFormatter Members

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is string)
            {
                // Strings are translated as a whole; the format string is not applied to them.
                return Common.Translate(arg as string);

            }
            if (arg is IFormattable)
            {
                return ((IFormattable)arg).ToString(format, formatProvider);
            }
            return arg.ToString();
        }

        #endregion
    }

    public class StatusStringInfo : IFormatProvider, ICustomFormatter
    {
        public static StatusStringInfo Create()
        {
            return new StatusStringInfo();
        }
        #region IFormatProvider Members

        public object GetFormat(Type formatType)
        {
            if (typeof(ICustomFormatter).Equals(formatType))
            {
                return this;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region ICustomFormatter Members

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Status and short are tested before IFormattable because enums and short both
            // implement it and would otherwise be formatted as ordinary values rather than status
            // text.
            if (arg is Status)
            {
                return Common.GetStatusText((Status)arg);

            }
            else if (arg is short)
            {
                return Common.GetStatusText((short)arg);
            }
            else if (arg is IFormattable)
            {
                return ((IFormattable)arg).ToString(format, formatProvider);
            }
            return arg.ToString();
        }

        #endregion
    }
}
