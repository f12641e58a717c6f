/*
 * Feeds hand-built records of the Testboy, CA6155 PAT, CA6155 multi and Level4 formats through
 * each plug-in's parser and checks the Appliance that comes out, down to the first limit and
 * result of its functions. Line-based Testboy records get their per-line CRC from crcLine. The
 * binary CA6155 records are assembled from PatRecords.Fields, given a checksum by WithChecksum and
 * only then wrapped by Frame. Two tests also break a record by one changed or removed character
 * and expect the parser to throw. The Level4 case formats an appliance for upload and parses that
 * text back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreBex.InstrumentPlugins.CA6155multi;
using GarreBex.InstrumentPlugins.CA6155pat;
using GarreBex.InstrumentPlugins.TestboyTV465;
using GarreBex.Util;
using Xunit;
using PatFunction = GarreBex.InstrumentPlugins.PAT.TestDefinitions.Function;

namespace GarreBex.InstrumentPlugins.Tests
{
    /// <summary>Records of both families become appliances through the plug-ins' own parsing.</summary>
    public class RecordTests
    {
        /// <summary>
        /// Builds one Testboy line as text, ";!", the uppercase hex of Crc16 over the text alone,
        /// and a carriage return, so the CRC covers everything before the separator.
        /// </summary>
        private static string crcLine(string text)
        {
            return text + ";!" + new Crc16().CalcCRC(text).ToString("X") + "\r";
        }

        /// <summary>
        /// Looks only at the first limit set and its first result, so later limits or results of
        /// the same function go unchecked here.
        /// </summary>
        private static void assertResult(PatFunction function, string limit, string quantity, string value, Status status)
        {
            Assert.Equal(limit, function.LimitResultsCollection[0].Limit1);
            Result result = function.LimitResultsCollection[0].Results[0];
            Assert.Equal(quantity, result.Quantity);
            Assert.Equal(value, result.Value);
            Assert.Equal(status, result.Status);
        }

        [Fact]
        public void TestboyApplianceRecordWithCrcCheckedFunctionLines()
        {
            // The A, D and R lines carry fixed tails instead of computed ones, and the record is
            // still expected to parse; only the F lines get a CRC from crcLine.
            string header = "A;U123;AT1;7;1;APP-001;Drill;Workshop;!1F2E\rD;14;12;2026;10;30;!ABCD\rR;14;12;2027;!1234\r";
            // The first F line carries limit 0.30 and value 0.05 and passes; the second carries
            // limit 1.00 and value 0.45 and fails, and SER ends the record.
            string record = header + crcLine("F;2;0;1;10;0.30;0.05") + crcLine("F;3;0;2;500;1.00;0.45") + "SER\r";
            TestboyTV465Plugin plugin = new TestboyTV465Plugin();

            Appliance appliance = plugin.parseAppliance(record);

            Assert.Equal("APP-001", appliance.ApplianceId);
            Assert.Equal("Drill", appliance.ApplianceName);
            Assert.Equal("Workshop", appliance.Location);
            // The appliance is expected to be Pass even though its insulation result fails, so the
            // appliance status here does not follow the function results.
            Assert.Equal(Status.Pass, appliance.Status);
            // The D line's day, month, year, hour and minute give 14.12.2026 10:30, and the R line
            // gives a date with no time.
            Assert.Equal(new DateTime(2026, 12, 14, 10, 30, 0), appliance.TestDate);
            Assert.Equal(new DateTime(2027, 12, 14), appliance.RetestDate);
            Assert.Equal("U123", appliance.AdditionalProperties["UniqueCode"]);
            Assert.Equal(new[] { "EarthBond", "Insulation" }, appliance.Functions.Select(f => f.Name));
            PatFunction earthBond = appliance.Functions[0];
            Assert.Equal(Status.Pass, earthBond.Status);
            // The test current is read from the F line and gets the unit A appended, so 10 becomes
            // 10A.
            Assert.Equal("10A", earthBond.Parameters["TestCurrent"].Value);
            assertResult(earthBond, "0.30Ohm", "R", "0.05Ohm", Status.Pass);
            assertResult(appliance.Functions[1], "1.00MOhm", "Riso", "0.45MOhm", Status.Fail);

            // a function line whose CRC does not match its text loses the appliance
            string corrupted = header + crcLine("F;2;0;1;10;0.30;0.05").Replace("0.05", "0.06") + "SER\r";
            // The Replace runs after crcLine has computed the CRC over the old text, so the tail
            // no longer matches. ThrowsAny accepts any exception type.
            Assert.ThrowsAny<Exception>(() => plugin.parseAppliance(corrupted));
        }

        [Fact]
        public void CheckBoxLinesOfBothVersionsBecomeItemsWithGroupAndUnits()
        {
            // The plug-in's own data is found by its type's namespace, so the protected parser is
            // reached on a real instance.
            TestboyTV465Plugin plugin = new TestboyTV465Plugin();
            // The method is looked up on Nlevel1Plugin, where it is declared, and invoked on a
            // TestboyTV465Plugin. Reflection's Invoke needs the target to be an instance of the
            // declaring type.
            System.Reflection.MethodInfo parse = typeof(Nlevel1.Nlevel1Plugin).GetMethod("parseCheckBoxResults",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            CheckBoxListItems items1 = new CheckBoxListItems(), items2 = new CheckBoxListItems();
            // The last argument selects the line version; version 2 lines carry more fields than
            // version 1 lines.
            parse.Invoke(plugin, new object[] { crcLine("C;1;2;0;1;0.12;0.10;0;0.30"), items1, 1 });
            parse.Invoke(plugin, new object[] { crcLine("C;2;2;3;0;2;1.5;1.0;0.3;1.00"), items2, 2 });
            CheckBoxItem v1 = items1.Single(), v2 = items2.Single();

            // The values are compared as boxed objects, so Status needs the (short) cast: a boxed
            // int 1 does not equal a boxed short 1.
            Assert.Equal(new object[] { 1, "EarthBond", (short)1, "0.12Ohm", "0.30Ohm", "General" },
                new object[] { v1.FunctionIndex, v1.FunctionName, v1.Status, v1.Result, v1.LimitHi, v1.Group });
            Assert.Equal(new object[] { 2, "Insulation", (short)2, "1.5MOhm", "Measurement" },
                new object[] { v2.FunctionIndex, v2.FunctionName, v2.Status, v2.Result, v2.Group });
        }

        [Fact]
        public void CA6155PatRecordWithChecksumBecomesApplianceWithFunctions()
        {
            // A site of 700 characters takes the byte sum above 0xFFFF: the checksum is 16 bits.
            string record = "\x01\0" + PatRecords.Fields("Main", "Room 1", "A-17", "Kettle", "Tom", "10:30 14.12.2026 ",
                PatRecords.TestCode, "14/12/2027", "", "ok", new string('x', 700), "U1", "", "", "", "", "", "") + "\0"
                + "F\x02\0R\x01\x01" + "0.05\0\x01"
                + "F\x04\0R\x02\x02" + ">299\0\x01"
                + "F\x08\x01"
                + "F\x09\0R\x06\x08" + "120\0\x01";
            // The record holds four F blocks. The third block has no R part, and the fourth has a
            // result but no limit line.
            CA6155patPlugin plugin = new CA6155patPlugin();

            // The checksum is computed over the unframed record, so WithChecksum must run before
            // Frame.
            Appliance appliance = plugin.parseAppliance(PatRecords.Frame(PatRecords.WithChecksum(record)));

            Assert.Equal("A-17", appliance.ApplianceId);
            Assert.Equal("Kettle", appliance.ApplianceName);
            Assert.Equal("Main", appliance.Building);
            Assert.Equal(Status.Pass, appliance.Status);
            Assert.Equal(new DateTime(2026, 12, 14, 10, 30, 0), appliance.TestDate);
            Assert.Equal(new DateTime(2027, 12, 14), appliance.RetestDate);
            Assert.Equal("U1", appliance.AdditionalProperties["UniqueCode"]);
            AutoTest autoTest = (AutoTest)appliance.AutoTests[0];
            Assert.Equal(PatRecords.TestCode, autoTest.Code);
            // The function codes map to names in block order, and the block with no result still
            // becomes a function.
            Assert.Equal(new[] { "EarthBond", "Insulation", "PolarityTest", "Power" }, autoTest.Functions.Select(f => f.Name));
            assertResult(autoTest.Functions[0], "0.10Ohm", "R", "0.05Ohm", Status.Pass);
            Assert.Null(autoTest.Functions[0].Parameters["Multiplier"]);
            // The text ">299" is kept as the value with the unit appended, not parsed as a number.
            assertResult(autoTest.Functions[1], "1.00MOhm", "Riso", ">299MOhm", Status.Pass);
            Assert.Equal("500V", autoTest.Functions[1].Parameters["Voltage"].Value);
            Assert.Equal(Status.Pass, autoTest.Functions[2].Status);
            Assert.Empty(autoTest.Functions[2].Parameters);
            // A result that has no limit gives a null Limit1 and the FNOTTESTED status instead of
            // Pass or Fail.
            assertResult(autoTest.Functions[3], null, "P", "120VA", Status.FNOTTESTED);

            // Remove(3, 1) deletes one character inside the checksummed text, so the stored
            // checksum no longer matches. Assert.Throws wants exactly ApplicationException, not a
            // subclass.
            string broken = PatRecords.WithChecksum(record).Remove(3, 1);
            Assert.Throws<ApplicationException>(() => plugin.parseAppliance(PatRecords.Frame(broken)));
        }

        [Fact]
        public void CA6155MultiRecordsBecomeApplianceWithRcdPartsAndLimits()
        {
            // The header frame is parsed first, and the result text is then added to that same
            // appliance by ReadResult, so the calls must come in this order.
            string header = "\0\x01\x02" + PatRecords.Fields("P1", "A-17", "Site 3", "Room 1", "Drill", "Tom", "14.12.2026", "14.12.2027", "ok");
            // The earth bond result is followed by its own limit line. The 0x33 block has two R
            // parts, and each part becomes a separate RCD function.
            string result = PatRecords.Fields(PatRecords.TestCode, "14/12/2026") + "\0"
                + "F\x02\x01R\x01\x01" + "0.07\0\x01" + "L0.20Ohm\0"
                + "F\x33\0R\x07\x06" + "25\0\x01" + "R\x08\x04" + "3.2\0\x01";
            ReadingCA6155multi plugin = new ReadingCA6155multi();

            Appliance appliance = plugin.parseAppliance(PatRecords.Frame(header));
            plugin.ReadResult(result, appliance);

            Assert.Equal(1, appliance.ResultNo);
            // The ID joins the second header field, a slash and the first, and Building is the
            // fixed text "Projects" rather than a record field.
            Assert.Equal("A-17/P1", appliance.ApplianceId);
            Assert.Equal("Projects", appliance.Building);
            Assert.Equal("Site 3", appliance.Site);
            // The appliance is expected to be Fail although every function result shown passes, so
            // the status does not come from the results.
            Assert.Equal(Status.Fail, appliance.Status);
            Assert.Equal(new DateTime(2027, 12, 14), appliance.RetestDate);
            AutoTest autoTest = (AutoTest)appliance.AutoTests[0];
            Assert.Equal(PatRecords.TestCode, autoTest.Code);
            Assert.Equal(new[] { "EarthBond", "RCD", "RCD" }, autoTest.Functions.Select(f => f.Name));
            assertResult(autoTest.Functions[0], "0.20Ohm", "R", "0.07Ohm", Status.Pass);
            PatFunction rcdt = autoTest.Functions[1];
            Assert.Equal("RCDt", rcdt.Parameters["FuncName"].Value);
            Assert.Equal("30mA", rcdt.Parameters["Current"].Value);
            // Multipart is "1" on the first part of the split RCD block.
            Assert.Equal("1", rcdt.Parameters["Multipart"].Value);
            assertResult(rcdt, "<300ms", "t", "25ms", Status.Pass);
            assertResult(autoTest.Functions[2], "<50V", "Uc", "3.2V", Status.Pass);
        }

        [Fact]
        public void CA6155LimitOfALaterResultIsKeptAfterAResultWithoutLimit()
        {
            // The first earth bond result comes without a limit, the second with the instrument's own.
            string record = "\x01\0" + PatRecords.Fields("Main", "Room 1", "A-17", "Kettle", "Tom", "10:30 14.12.2026 ",
                PatRecords.TestCode, "14/12/2027", "", "ok", "", "U1", "", "", "", "", "", "") + "\0"
                + "F\x02\0R\x01\x01" + "0.05\0\x01" + "R\x01\x01" + "0.06\0\x01" + "L0.20Ohm\0";
            CA6155patPlugin plugin = new CA6155patPlugin();

            // Both R parts share one F block, so they land in one limit set. The limit line after
            // the second result still becomes that set's Limit1.
            Appliance appliance = plugin.parseAppliance(PatRecords.Frame(PatRecords.WithChecksum(record)));

            PatFunction earthBond = ((AutoTest)appliance.AutoTests[0]).Functions.Single();
            Assert.Equal("0.20Ohm", earthBond.LimitResultsCollection[0].Limit1);
            Assert.Equal(new[] { "0.05Ohm", "0.06Ohm" }, earthBond.LimitResultsCollection[0].Results.Select(r => r.Value));
        }

        [Fact]
        public void ApplianceFormattedForUploadByLevel4ReadsBack()
        {
            UploadingLevel4 plugin = new UploadingLevel4();
            InstrumentData identity;
            // The identity line must parse with Success before the appliance is formatted with the
            // same plug-in.
            Assert.Equal(PluginStatus.Success, plugin.ReadInstrumentData(
                "01" + PatRecords.Fields("Level4", "MI 3309", "1.60", "PAT", "12345678", "Firm", "Header", "14.12.2026"), out identity));
            // Location and Comment hold non-ASCII letters, so the assertions below show that they
            // survive formatting and parsing unchanged.
            Appliance appliance = new Appliance
            {
                Status = Status.Fail, Building = "Main", Location = "Räume", ApplianceId = "A-17", ApplianceName = "Kettle",
                UserName = "Tom", TestDate = new DateTime(2026, 12, 14, 10, 30, 0), RetestDate = new DateTime(2027, 12, 14),
                Comment = "Straße", Site = "Site 3"
            };
            appliance.AutoTests.Add(PatRecords.TestCode);
            appliance.AdditionalProperties.Add("UniqueCode", "U1");
            Function earthBond = new Function("EarthBond");
            // LimitResultsCollection.Add returns the new limit set, whose Results.Add takes the
            // value text and its status.
            earthBond.LimitResultsCollection.Add("0.10Ohm").Results.Add("0.05Ohm", Status.Pass);
            appliance.Functions.Add(earthBond);

            string upload = plugin.Format(appliance);
            Appliance back = plugin.parseAppliance(PatRecords.Frame(upload.Substring(2)));

            Assert.Equal(upload.Length - 2, upload[0] * 256 + upload[1]);
            Assert.Equal("Räume", back.Location);
            Assert.Equal("Straße", back.Comment);
            Assert.Equal(Status.Fail, back.Status);
            Assert.Equal(appliance.TestDate, back.TestDate);
            Assert.Equal(appliance.RetestDate, back.RetestDate);
            Assert.Equal(new[] { "A-17", "Kettle", "Tom", "Main", "Site 3", "U1" },
                new[] { back.ApplianceId, back.ApplianceName, back.UserName, back.Building, back.Site, back.AdditionalProperties["UniqueCode"] });
            AutoTest autoTest = (AutoTest)back.AutoTests[0];
            Assert.Equal(PatRecords.TestCode, autoTest.Code);
            // The quantity comes back empty because the uploaded function was given none.
            assertResult(autoTest.Functions.Single(), "0.10Ohm", "", "0.05Ohm", Status.Pass);
        }
    }
}
