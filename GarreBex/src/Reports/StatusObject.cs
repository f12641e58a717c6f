/*
 * Pairs a status value, stored as its Int16 number, with the text shown for it; the second
 * constructor lets a single character serve as that text.
 */
using System;

namespace GarreBex.Reports
{
    public class StatusObject
    {
        private Int16 key;
        private String display;

        public StatusObject(InstrumentPlugins.Status key, String display)
        {
            this.key = (Int16)key;
            this.display = display;
        }

        public StatusObject(InstrumentPlugins.Status key, Char display) : this(key, display.ToString())
        {
        }

        public String Display
        {
            get { return display; }
            set { display = value; }
        }

        public Int16 Key
        {
            get { return key; }
            set { key = value; }
        }
    }
}
