/*
 * Tests the Controller end to end against real files in the folder TestFiles provides: a new
 * dataset built from stored options, importing result files with and without a matching sample
 * file, saving and reopening, exporting the three tab-separated files, and how chained processes
 * run. Each test sets Settings.Default options inside a TestFiles scope, creates the controller
 * through TestFiles.NewController, and checks the ProcessArgs that TestFiles.Run returns for the
 * completed processes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalneLor.Classes;
using TalneLor.Properties;
using Xunit;

namespace TalneLor.Tests
{
    public class ControllerTests
    {
        /// <summary>
        /// A sample line with the given number, matrix and type; other columns empty.
        /// </summary>
        private static string SampleLine(string sampleNumber, string matrix, string sampleType)
        {
            // Thirty-five columns, the same count as the exported sample header; the field ID gets
            // a prefix so a test can tell it apart from a field ID built from the sample number.
            string[] values = Enumerable.Repeat("", 35).ToArray();
            values[0] = "SRP1";
            values[2] = sampleNumber;
            values[5] = matrix;
            values[6] = "FIELD-" + sampleNumber;
            values[20] = sampleType;
            values[34] = "LABS";
            return TestFiles.Line(values);
        }

        [Fact]
        public void NewDatasetTakesTheProjectAndContactOptions()
        {
            // Options are set before the controller is created because the new dataset reads them
            // when it is built.
            using (new TestFiles())
            {
                Settings.Default.OptionProjectConsultant = "Acme Env";
                Settings.Default.OptionProjectPhase = "RI";
                Settings.Default.OptionProjectStatus = "Retired";
                Settings.Default.OptionContactEm = "jo@acme.test";
                Controller controller = TestFiles.NewController();

                Assert.Equal("Acme Env", controller.Edd.Consultant);
                Assert.Equal("RI", controller.Edd.Phase);
                // A stored status that is not in the list leaves the dataset's default.
                Assert.Equal("Pending", controller.Edd.Status);
                Assert.Equal("jo@acme.test", controller.Edd.ContEmail);
                // With no file yet, the controller offers a default name in the user's documents
                // folder, and a fresh dataset starts unchanged.
                Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "FenbeRa GARREDOR HazSite EDDs", "GARREDORHazSite01.hze"), controller.FileName);
                Assert.Equal(ObjectChangeState.Unchanged, controller.ChangeState);
            }
        }

        [Fact]
        public void ImportReadsResultsAndTheirSampleFile()
        {
            using (TestFiles files = new TestFiles())
            {
                // The empty middle record is expected to be skipped without an error, and the
                // sample file shares the result file's numeric suffix, which is how the import is
                // expected to find it.
                string resultFile = files.Write("lab_result_01.txt", TestFiles.ResultLine("S-1", "L1", "SOIL"), "", TestFiles.ResultLine("S-1", "L2", "SOIL"));
                files.Write("lab_sample_01.smp", SampleLine("S-1", "", "MONITOR WELL"));
                Settings.Default.OptionSampleMatrix = "GROUND WATER";
                Settings.Default.OptionSampleType = "AMBIENT";
                Controller controller = TestFiles.NewController();

                // Single asserts that the import completes as one process.
                ProcessArgs ended = TestFiles.Run(controller, TestFiles.Args(ProcessType.Importing_EDD, resultFile)).Single();

                Assert.Equal("", ended.Error);
                Assert.Equal(new[] { "L1", "L2" }, controller.Edd.Results.Select(r => r.LaboratoryID));
                Sample sample = Assert.Single(controller.Edd.Samples);
                Assert.Equal("FIELD-S-1", sample.FieldID);
                Assert.Equal("MONITOR WELL", sample.SampleType);
                // Only blank fields take the defaults.
                Assert.Equal("GROUND WATER", sample.Matrix);
                Assert.Equal("Site1234", controller.Edd.Directory);
                // A soil-only import leaves the dataset not air, and importing marks it changed.
                Assert.False(controller.Edd.IsAir);
                Assert.Equal(ObjectChangeState.Changed, controller.ChangeState);
            }
        }

        [Fact]
        public void ImportWithoutSampleFileBuildsOneSampleForEachNumber()
        {
            using (TestFiles files = new TestFiles())
            {
                // S-2 appears twice and before S-1, so the test checks both that samples are
                // merged per number and that they come out in sample-number order.
                string resultFile = files.Write("lab_result_02.txt", TestFiles.ResultLine("S-2", "L1", "AIR"), TestFiles.ResultLine("S-1", "L2", "AIR"), TestFiles.ResultLine("S-2", "L3", "AIR"));
                Settings.Default.OptionSampleType = "AMBIENT";
                Settings.Default.OptionSampleAocId = "AOC-7";
                Controller controller = TestFiles.NewController();

                TestFiles.Run(controller, TestFiles.Args(ProcessType.Importing_EDD, resultFile));

                Assert.Equal(new[] { "S-1", "S-2" }, controller.Edd.Samples.Select(s => s.SampleNumber));
                // Index 1 is S-2, whose results carry L1 and then L3.
                Sample sample = controller.Edd.Samples[1];
                // The earliest result in file order gives the lab ID.
                Assert.Equal("L1", sample.Samplabid);
                Assert.Equal("AMBIENT", sample.SampleType);
                Assert.Equal("AOC-7", sample.AOCID);
                // An AIR matrix makes the dataset an air dataset, which later adds the Sampvol
                // column on export.
                Assert.True(controller.Edd.IsAir);
            }
        }

        [Fact]
        public void ImportWithABadSampleLineBuildsTheSamplesFromTheResults()
        {
            using (TestFiles files = new TestFiles())
            {
                string resultFile = files.Write("lab_result_03.txt", TestFiles.ResultLine("S-1", "L1", "SOIL"));
                // The second sample record has only two columns, so the whole sample file is
                // dropped rather than kept in part.
                files.Write("lab_sample_03.smp", SampleLine("S-1", "SOIL", "MONITOR WELL"), "1,2");
                Controller controller = TestFiles.NewController();

                ProcessArgs ended = TestFiles.Run(controller, TestFiles.Args(ProcessType.Importing_EDD, resultFile)).Single();

                Assert.Contains("Auto populating instead", ended.Error);
                Assert.Contains("line 2", ended.Error);
                Sample sample = Assert.Single(controller.Edd.Samples);
                // Built from results, the field ID takes the sample number, and the type stays
                // empty since this test sets no sample type option.
                Assert.Equal("S-1", sample.FieldID);
                Assert.Equal("", sample.SampleType);
            }
        }

        [Fact]
        public void ImportOfAMissingOrEmptyNameOrABadLineGivesMessages()
        {
            using (TestFiles files = new TestFiles())
            {
                // The second record has the text not a date in the analysis date column, the
                // eighth value, so that record fails while the first is kept.
                string badFile = files.Write("bad_result.txt", TestFiles.ResultLine("S-1", "L1", "SOIL"), TestFiles.Line("SRP1", "", "S-9", "L9", "SOIL", "X", "M", "not a date"));
                string missingFile = Path.Combine(files.Folder, "missing_result.txt");
                Controller controller = TestFiles.NewController();

                // A missing path, an empty name and the bad file go into one import; all three
                // messages are expected to be gathered into one Error while the good record still
                // loads.
                ProcessArgs ended = TestFiles.Run(controller, TestFiles.Args(ProcessType.Importing_EDD, missingFile, "", badFile)).Single();

                Assert.Contains("Specified Result file '" + missingFile + "' does not exist.", ended.Error);
                Assert.Contains("A Result file is required.", ended.Error);
                Assert.Contains("Error reading line 2 of Result file", ended.Error);
                Assert.Equal("S-1", Assert.Single(controller.Edd.Results).SampleNumber);
            }
        }

        [Fact]
        public void SaveThenOpenBringsTheDatasetBack()
        {
            using (TestFiles files = new TestFiles())
            {
                string resultFile = files.Write("lab_result_04.txt", TestFiles.ResultLine("S-1", "L1", "SOIL"));
                // The saved subfolder does not exist yet, so saving is expected to create it, and
                // no .tmp file beside the target should remain afterwards.
                string hzeFile = Path.Combine(files.Folder, "saved", "site.hze");
                Controller controller = TestFiles.NewController();
                controller.Edd.SRPID = "G000012345";
                TestFiles.Run(controller, TestFiles.Args(ProcessType.Importing_EDD, resultFile));

                TestFiles.Run(controller, TestFiles.Args(ProcessType.Saving, hzeFile));
                Assert.Equal(hzeFile, controller.FileName);
                Assert.Equal(ObjectChangeState.Unchanged, controller.ChangeState);
                Assert.False(File.Exists(Path.ChangeExtension(hzeFile, ".tmp")));
                // Closing followed by Loading Existing is the same chain Open uses, so the reload
                // exercises that path.
                TestFiles.Run(controller, new ProcessArgs { ProcessType = ProcessType.Closing, PostProcessArgs = TestFiles.Args(ProcessType.Loading, LoadingType.Existing, hzeFile) });

                Assert.Equal("G000012345", controller.Edd.SRPID);
                Assert.Equal("S-1", Assert.Single(controller.Edd.Samples).SampleNumber);
                Result result = Assert.Single(controller.Edd.Results);
                // The analysis date survives the round trip as a DateTime.
                Assert.Equal(new DateTime(2024, 3, 20), result.AnalysisDate);
            }
        }

        [Fact]
        public void ExportWritesTheThreeFilesCutToTheirWidths()
        {
            using (TestFiles files = new TestFiles())
            {
                // The ninth value, the parameter name, is seventy characters long and the
                // description is fifty, so both exceed their export widths.
                string soilFile = files.Write("soil_result.txt", TestFiles.Line("SRP1", "2024-03-15", "S-1", "L1", "SOIL", "U", "8260", "", new string('P', 70)));
                string airFile = files.Write("air_result.txt", TestFiles.ResultLine("A-1", "L2", "AIR"));
                Controller controller = TestFiles.NewController();
                controller.Edd.Description = new string('D', 50);
                TestFiles.Run(controller, TestFiles.Args(ProcessType.Importing_EDD, soilFile));

                ProcessArgs ended = TestFiles.Run(controller, TestFiles.Args(ProcessType.Exporting_EDD, Path.Combine(files.Folder, "HZRESULT01.txt"))).Single();

                Assert.Equal("", ended.Error);
                // Exporting to HZRESULT01.txt is expected to write DTST01.txt and HZSAMPLE01.txt
                // beside it.
                string[] project = File.ReadAllLines(Path.Combine(files.Folder, "DTST01.txt"));
                Assert.StartsWith("Directory\tDesc\tSRPID", project[0]);
                // Fifty D characters are cut to forty in the dataset file, and the result file
                // below shows seventy P characters cut to sixty.
                Assert.Equal(new string('D', 40), project[1].Split('\t')[1]);
                string[] samples = File.ReadAllLines(Path.Combine(files.Folder, "HZSAMPLE01.txt"));
                Assert.Equal(35, samples[0].Split('\t').Length);
                Assert.StartsWith("SRPID\tSampdate\tSampnum\tSamptime\tDupsamp", samples[0]);
                Assert.EndsWith("Deptogwpos\tScreentop\tScreenbot\tWellpermit\tSrp_dir\tSamplabid", samples[0]);
                Assert.Equal("S-1", samples[1].Split('\t')[2]);
                string[] results = File.ReadAllLines(Path.Combine(files.Folder, "HZRESULT01.txt"));
                Assert.Equal("SRPID\tSampdate\tSampnum\tLabsampid\tMatrix\tFiltered\tAnalmeth\tAnaldate\tParamname\tCasno\tResult\tQualifier\tUnits\tMdl", results[0]);
                // A MinValue analysis date is written as an empty column, and a soil-only dataset
                // has fourteen result columns with no Sampvol.
                Assert.Equal("SRP1\t2024-03-15\tS-1\tL1\tSOIL\tU\t8260\t\t" + new string('P', 60) + "\t\t\t\t\t", results[1]);

                TestFiles.Run(controller, TestFiles.Args(ProcessType.Importing_EDD, airFile));
                TestFiles.Run(controller, TestFiles.Args(ProcessType.Exporting_EDD, Path.Combine(files.Folder, "out.txt")));

                results = File.ReadAllLines(Path.Combine(files.Folder, "out.txt"));
                // With an air result present the header gains Sampvol, and the date is written as
                // month, day and two-digit year.
                Assert.EndsWith("\tMdl\tSampvol", results[0]);
                Assert.Equal("SRP1\t2024-03-15\tA-1\tL2\tAIR\tF\t8260\t03/20/24\tBenzene\t71-43-2\t0.5\tU\tmg/kg\t0.1\t2.5", results[2]);
                // For a name without that pattern, DTST and SAMPLE are appended to its base name.
                Assert.True(File.Exists(Path.Combine(files.Folder, "outDTST.txt")));
                // The header plus the two samples S-1 and A-1.
                Assert.Equal(3, File.ReadAllLines(Path.Combine(files.Folder, "outSAMPLE.txt")).Length);
            }
        }

        [Fact]
        public void ChainsRunInOrderAndAnErrorEndsThem()
        {
            using (TestFiles files = new TestFiles())
            {
                Controller controller = TestFiles.NewController();
                controller.Edd.SRPID = "OLD";

                List<ProcessArgs> ended = TestFiles.Run(controller, new ProcessArgs { ProcessType = ProcessType.Closing, PostProcessArgs = TestFiles.Args(ProcessType.Loading, LoadingType.New) });
                // Both steps of the chain report completion, in order.
                Assert.Equal(new[] { ProcessType.Closing, ProcessType.Loading }, ended.Select(a => a.ProcessType).ToArray());
                // Loading New after Closing leaves a fresh dataset with an empty SRPID.
                Assert.Equal("", controller.Edd.SRPID);

                string hzeFile = Path.Combine(files.Folder, "never.hze");
                ended = TestFiles.Run(controller, new ProcessArgs
                {
                    ProcessType = ProcessType.Importing_EDD,
                    ProcessTypeArgs = new object[] { Path.Combine(files.Folder, "missing_result.txt") },
                    PostProcessArgs = TestFiles.Args(ProcessType.Saving, hzeFile)
                });
                // The failed import ends the chain, so Saving never runs and writes no file.
                Assert.Equal(ProcessType.Importing_EDD, ended.Single().ProcessType);
                Assert.False(File.Exists(hzeFile));

                // An exception, here saving with no dataset, becomes the Error text.
                TestFiles.Run(controller, TestFiles.Args(ProcessType.Closing));
                ProcessArgs saving = TestFiles.Run(controller, TestFiles.Args(ProcessType.Saving, hzeFile)).Single();
                Assert.NotEqual("", saving.Error);
            }
        }
    }
}
