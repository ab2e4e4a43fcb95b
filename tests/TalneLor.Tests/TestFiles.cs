using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TalneLor.Properties;
using Xunit;

// The tests share Settings.Default and the program's one dataset, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalneLor.Tests
{
    /// <summary>
    /// A temporary folder for the files a test writes, and the ways the program is driven.
    /// </summary>
    public class TestFiles : IDisposable
    {
        public TestFiles()
        {
            this.Folder = Path.Combine(Path.GetTempPath(), "TalneLorTests", Guid.NewGuid().ToString("N"), "Site12345678");
            Directory.CreateDirectory(this.Folder);
            foreach (System.Configuration.SettingsProperty property in Settings.Default.Properties)
            {
                Settings.Default[property.Name] = "";
            }
        }

        public string Folder { get; private set; }

        /// <summary>
        /// A line of quoted, comma-separated values, the form lab files have.
        /// </summary>
        public static string Line(params string[] values)
        {
            return String.Join(",", values.Select(v => "\"" + v + "\""));
        }

        /// <summary>
        /// A result line: SRPID, sample date, number, lab ID, matrix, filtered, method, analysis
        /// date, parameter, CAS number, value, qualifier, units, detection limit, volume.
        /// </summary>
        public static string ResultLine(string sampleNumber, string labId, string matrix)
        {
            return Line("SRP1", "2024-03-15", sampleNumber, labId, matrix, "F", "8260", "2024-03-20", "Benzene", "71-43-2", "0.5", "U", "mg/kg", "0.1", "2.5");
        }

        public string Write(string name, params string[] lines)
        {
            string path = Path.Combine(this.Folder, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// Runs a chain through the controller and returns the ProcessArgs of each operation that
        /// ended, once the controller is idle.
        /// </summary>
        public static List<ProcessArgs> Run(Controller controller, ProcessArgs processArgs)
        {
            // Completions then come on a pool thread, not to a window's message loop that no one
            // pumps here.
            SynchronizationContext.SetSynchronizationContext(null);
            List<ProcessArgs> ended = new List<ProcessArgs>();
            ManualResetEventSlim idle = new ManualResetEventSlim();
            Action<ProcessArgs> handler = a =>
            {
                ended.Add(a);
                if (!controller.IsBusy)
                {
                    idle.Set();
                }
            };
            controller.ProcessCompleted += handler;
            controller.Run(processArgs);
            Assert.True(idle.Wait(30000), "The controller did not finish.");
            controller.ProcessCompleted -= handler;
            return ended;
        }

        public static ProcessArgs Args(ProcessType processType, params object[] processTypeArgs)
        {
            return new ProcessArgs { ProcessType = processType, ProcessTypeArgs = processTypeArgs };
        }

        /// <summary>
        /// A controller holding a new dataset.
        /// </summary>
        public static Controller NewController()
        {
            Controller controller = new Controller();
            Run(controller, Args(ProcessType.Loading, LoadingType.New));
            return controller;
        }

        public void Dispose()
        {
            Directory.Delete(Path.GetDirectoryName(this.Folder), true);
        }
    }
}
