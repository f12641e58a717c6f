/*
 * Round-trips data through the compressed .GarreBex file format. One test exports a whole
 * database, reads the file back and imports it into a second database. Another writes a long
 * multi-byte text, and a third gives Read a plain uncompressed file, which it must reject.
 */
using System.Data;
using System.IO;
using System.Linq;
using GarreBex.BusinessLayer;
using GarreBex.BusinessLayer.DataLayerControl;
using Xunit;

namespace GarreBex.Main.Tests
{
    public class GarreBexFileTests
    {
        /// <summary>
        /// The whole database written to a .GarreBex file, read back and imported into
        /// another database, where the appliances stand in their rooms with their results.
        /// </summary>
        [Fact]
        public void FileWrittenAndReadBackIntoAnotherDatabase()
        {
            using (TestDatabase db = new TestDatabase("garrebex"))
            {
                // Called only to write the two appliances into the current database; the returned
                // rows are not used.
                ExportTests.StoredAppliances();
                DatabaseDataSet export = new DatabaseDataSet();
                foreach (DataTable table in export.Tables)
                {
                    // Each table of the data set is filled from the database table of the same
                    // name.
                    DataAccess.Fill(table, "SELECT * FROM " + table.TableName);
                }
                string file = Path.Combine(db.Folder, "export.GarreBex");
                Assert.True(GarreBexFile.Create(file, export));

                DatabaseDataSet import;
                Assert.True(GarreBexFile.Read(file, out import));
                db.Use("other");
                // The second database starts empty, so every appliance found after the import must
                // come from the file.
                Assert.Empty(StorerTests.Filled().Appliances.Rows);
                Assert.True(import.ImportToDatabase());

                BrowserDataSet copy = StorerTests.Filled();
                BrowserDataSet.AppliancesRow[] appliances = copy.Appliances.Rows.Cast<BrowserDataSet.AppliancesRow>().OrderBy(r => r.ApplianceTag).ToArray();
                Assert.Equal(new[] { "K-1", "K-2" }, appliances.Select(r => r.ApplianceTag));
                Assert.Equal(new[] { "Kitchen", "Office" }, appliances.Select(r => r.PremisesRow.Name));
                Assert.Equal("SN-100", appliances[0].PATSRow.SerialNumber);
                // After sorting by tag, index 1 is K-2, whose RPE function carries both details.
                Assert.Equal(new[] { "0.05Ω", "0.40Ω" },
                             appliances[1].TestResultCollection.Single(r => r.FunctionName == "RPE").Function.TestResultDetailsList.Select(d => d.Result));
            }
        }

        /// <summary>
        /// A text of three-byte characters crosses the 1000-byte chunks in which Read decodes the
        /// file and comes back whole.
        /// </summary>
        [Fact]
        public void CharactersSplitBetweenReadChunksComeBackWhole()
        {
            // Each euro sign takes three bytes in UTF-8, so the run is 3600 bytes long. Since 1000
            // ≡ 1 mod 3, only one boundary in three can fall between characters, and the others
            // split a character.
            string name = new string('\u20AC', 1200);
            DatabaseDataSet export = new DatabaseDataSet();
            DataRow user = export.Tables["Users"].NewRow();
            user["UserId"] = 1;
            user["UserName"] = name;
            export.Tables["Users"].Rows.Add(user);
            // GetTempFileName creates an empty file, which Create then writes over.
            string file = Path.GetTempFileName();
            Assert.True(GarreBexFile.Create(file, export));
            DatabaseDataSet import;
            Assert.True(GarreBexFile.Read(file, out import));
            File.Delete(file);
            Assert.Equal(name, import.Tables["Users"].Rows[0]["UserName"]);
        }

        [Fact]
        public void ReadingAFileThatIsNotCompressedFails()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<DatabaseDataSet />");
            DatabaseDataSet import;
            // Read still hands back a data set, empty but with its tables, when it returns false.
            Assert.False(GarreBexFile.Read(file, out import));
            Assert.Equal(0, import.Tables["Appliances"].Rows.Count);
            File.Delete(file);
        }
    }
}
