/*
 * Extends the level-2 instrument plugin with uploading enabled, table T33, a single earth bond
 * index and a two-way character translation between PC text and instrument text. The constructor
 * fills both translation maps, and the two conversion overrides apply them by replacing each
 * mapped character in turn.
 */
using System;
using System.Collections.Generic;

using GarreBex.InstrumentPlugins.Level2;

namespace  GarreBex.InstrumentPlugins.Level3
{
    public class Level3Plugin : Level2Plugin
    {
        /// <summary>
        /// Several accented letters fold to plain ASCII here, so this map cannot be fully reversed.
        /// </summary>
        protected Dictionary<char, char> pc2InstrDictionary;
        protected Dictionary<char, char> instr2pcDictionary;

        public Level3Plugin()
        {
            pc2InstrDictionary = new Dictionary<char, char>();
            instr2pcDictionary = new Dictionary<char, char>();
            Name = "Level3";
            SupportsDataUpload = true;
            RestrictedDataDownload = false;

            rcdtCurrentTable = RcdtProduct.T33;

            // Replaces whatever earth bond indexes the base class set with index 1 alone.
            earthBondIndexes.Clear();
            earthBondIndexes.Add(1);

            pc2InstrDictionary.Add('ä', '\x97');
            pc2InstrDictionary.Add('ü', '\x98');
            pc2InstrDictionary.Add('ö', '\x99');
            pc2InstrDictionary.Add('Ü', '\x9A');
            pc2InstrDictionary.Add('Ä', '\x9B');
            pc2InstrDictionary.Add('ß', '\x9C');
            pc2InstrDictionary.Add('Ö', '\x9D');

            // The reverse map is built before the ASCII fallbacks are added, so it holds only the
            // seven umlaut and ß codes; otherwise duplicate values such as 'C' from both 'Č' and
            // 'Ć' would make Add throw.
            foreach (char c in pc2InstrDictionary.Keys)
            {
                instr2pcDictionary.Add(pc2InstrDictionary[c], c);
            }



            // Letters without an instrument code fall back to their unaccented form, e.g. "Čaj"
            // becomes "Caj".
            pc2InstrDictionary.Add('Š', 'S');
            pc2InstrDictionary.Add('š', 's');
            pc2InstrDictionary.Add('Ž', 'Z');
            pc2InstrDictionary.Add('ž', 'z');
            pc2InstrDictionary.Add('Č', 'C');
            pc2InstrDictionary.Add('č', 'c');
            pc2InstrDictionary.Add('Đ', 'D');
            pc2InstrDictionary.Add('đ', 'd');
            pc2InstrDictionary.Add('Ć', 'C');
            pc2InstrDictionary.Add('ć', 'c');
            pc2InstrDictionary.Add('À', 'A');
            pc2InstrDictionary.Add('É', 'E');

            pc2InstrDictionary.Add('à', 'a');
            pc2InstrDictionary.Add('é', 'e');
       }

        public override Guid Guid
        {
            get { return new Guid("{8a038b10-ed0d-11df-98cf-0800200c9a66}"); }
        }

        protected override string convertInstr2PC(string s)
        {
            // Each instrument code is swapped back for its PC letter, e.g. "\x99l" becomes "öl".
            foreach (char c in instr2pcDictionary.Keys)
            {
                s = s.Replace(c, instr2pcDictionary[c]);
            }
            return s;
        }


        protected override string convertPC2Instr2(string s)
        {
            // Null input yields an empty string instead of reaching Replace.
            if (s == null)
            {
                return "";
            }
            foreach (char c in pc2InstrDictionary.Keys)
            {
                s = s.Replace(c, pc2InstrDictionary[c]);
            }
            return s;
        }
    }
}
