/*
 * Checks that exporting a dataset to a dBASE file name writes three tables beside it, for the
 * project, the samples and the results, and that their fields hold the imported and typed values.
 * The test imports one result line, sets project details on the controller's dataset, exports, and
 * then reads each table back through ReadDbf, which parses the dBASE III header and only the first
 * record.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace TalneLor.Tests
{
    public class DbfExportTests
    {
        /// <summary>
        /// The field names and types of a dBASE III file, and its first record by field name.
        /// </summary>
        private static Tuple<List<string>, string, Dictionary<string, string>> ReadDbf(string fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            List<string> names = new List<string>();
            StringBuilder types = new StringBuilder();
            Dictionary<string, string> record = new Dictionary<string, string>();
            // Bytes 8 and 9 hold the header length, so the first record starts there; the extra
            // byte skips that record's deletion flag.
            int position = BitConverter.ToInt16(bytes, 8) + 1;
            // Field descriptors are 32 bytes each from offset 32 up to the 0x0D terminator; each
            // one holds an 11-byte name, a type letter at byte 11 and a width at byte 16.
            for (int offset = 32; bytes[offset] != 0x0D; offset += 32)
            {
                string name = Encoding.ASCII.GetString(bytes, offset, 11).TrimEnd('\0');
                names.Add(name);
                types.Append((char)bytes[offset + 11]);
                // Bytes 4 to 7 hold the record count; with no records, the names and types are
                // still read but the dictionary stays empty.
                if (BitConverter.ToInt32(bytes, 4) > 0)
                {
                    record[name] = Encoding.ASCII.GetString(bytes, position, bytes[offset + 16]);
                }
                // Fields lie side by side in the record, so a first field 8 wide puts the second
                // at the header length plus 9.
                position += bytes[offset + 16];
            }
            return Tuple.Create(names, types.ToString(), record);
        }

        [Fact]
        public void ExportToADbfNameWritesTheThreeTablesUnderShortNames()
        {
            using (TestFiles files = new TestFiles())
            {
                string resultFile = files.Write("lab_result_05.txt", TestFiles.ResultLine("S-1", "L1", "AIR"));
                Controller controller = TestFiles.NewController();
                // The 48-character description shows the truncation: 40 characters are kept,
                // "O'Brien " plus 32 x's.
                controller.Edd.Description = "O'Brien " + new string('x', 40);
                controller.Edd.SubmitDate = "2024-04-01";
                controller.Edd.PackageNumber = "7";
                TestFiles.Run(controller, TestFiles.Args(ProcessType.Importing_EDD, resultFile));

                // The target is named HZRESULT01.dbf, yet the tables are looked for as DTST01.dbf,
                // HZSAMPLE.dbf and HZRESULT.dbf in the same folder.
                ProcessArgs ended = TestFiles.Run(controller, TestFiles.Args(ProcessType.Exporting_EDD, Path.Combine(files.Folder, "HZRESULT01.dbf"))).Single();

                Assert.Equal("", ended.Error);
                var project = ReadDbf(Path.Combine(files.Folder, "DTST01.dbf"));
                Assert.Equal(new[] { "Directory", "Desc", "SRPID", "Consultant", "Phase", "Status", "Transmit", "Submitdate", "Packnum", "Contactnam", "Contacttel", "Contactext", "Contactema" }, project.Item1);
                Assert.Equal("CCCCCCCDNCCCC", project.Item2);
                Assert.Equal("O'Brien " + new string('x', 32), project.Item3["Desc"]);
                // A date field, type D, stores YYYYMMDD, so "2024-04-01" becomes "20240401".
                Assert.Equal("20240401", project.Item3["Submitdate"]);
                // The numeric package number is right-aligned in its field, giving " 7" for "7".
                Assert.Equal(" 7", project.Item3["Packnum"]);
                var samples = ReadDbf(Path.Combine(files.Folder, "HZSAMPLE.dbf"));
                Assert.Equal(35, samples.Item1.Count);
                Assert.Equal("S-1", samples.Item3["Sampnum"].Trim());
                var results = ReadDbf(Path.Combine(files.Folder, "HZRESULT.dbf"));
                Assert.Equal("Sampvol", results.Item1.Last());
                Assert.Equal("20240320", results.Item3["Analdate"]);
                Assert.Equal("Benzene", results.Item3["Paramname"].Trim());
                Assert.Equal("2.5", results.Item3["Sampvol"].Trim());
            }
        }
    }
}
