using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using TalneLor.Classes;
using TalneLor.Properties;

namespace TalneLor
{
    /// <summary>
    /// Holds the open dataset and runs the operations on it in the background, one at a time.
    /// </summary>
    public class Controller
    {
        private BackgroundWorker _worker;
        private Queue<ProcessArgs> _pending;

        /// <summary>
        /// Ctor.
        /// </summary>
        public Controller()
        {
            this._pending = new Queue<ProcessArgs>();
            this._worker = new BackgroundWorker();
            this._worker.DoWork += this.Worker_DoWork;
            this._worker.RunWorkerCompleted += this.Worker_RunWorkerCompleted;
            this.ChangeState = ObjectChangeState.Unchanged;
        }

        /// <summary>
        /// Raised when an operation ends, with its ProcessArgs. By then the next operation of the
        /// chain, if any, has started and IsBusy is true.
        /// </summary>
        public event Action<ProcessArgs> ProcessCompleted;

        /// <summary>
        /// The open dataset; null after Closing.
        /// </summary>
        public Edd Edd { get; private set; }
        /// <summary>
        /// The .hze file the dataset is saved to.
        /// </summary>
        public string FileName { get; private set; }
        /// <summary>
        /// Whether the dataset has changed since it was loaded or saved.
        /// </summary>
        public ObjectChangeState ChangeState { get; set; }
        /// <summary>
        /// True while an operation runs.
        /// </summary>
        public bool IsBusy
        {
            get { return this._worker.IsBusy; }
        }

        /// <summary>
        /// Runs an operation, and then the chain its PostProcessArgs give, in the background. An
        /// operation asked for while another runs waits for it.
        /// </summary>
        public void Run(ProcessArgs processArgs)
        {
            if (this._worker.IsBusy)
            {
                this._pending.Enqueue(processArgs);
            }
            else
            {
                this._worker.RunWorkerAsync(processArgs);
            }
        }

        /// <summary>
        /// Gives a sample the default matrix, duplicate flag, type, AOC ID and method from the
        /// options, in each of those fields that is blank.
        /// </summary>
        public void ApplySampleDefaults(Sample sample)
        {
            if (sample.Matrix == "")
            {
                sample.Matrix = Settings.Default.OptionSampleMatrix;
            }
            if (sample.DuplicateSample == "")
            {
                sample.DuplicateSample = Settings.Default.OptionSampleDuplicate;
            }
            if (sample.SampleType == "")
            {
                sample.SampleType = Settings.Default.OptionSampleType;
            }
            if (sample.AOCID == "")
            {
                sample.AOCID = Settings.Default.OptionSampleAocId;
            }
            if (sample.SampleMethod == "")
            {
                sample.SampleMethod = Settings.Default.OptionSampleMethod;
            }
        }

        private void Worker_DoWork(object sender, DoWorkEventArgs e)
        {
            ProcessArgs processArgs = (ProcessArgs)e.Argument;
            e.Result = processArgs;
            try
            {
                this.Process(processArgs);
            }
            catch (Exception ex)
            {
                processArgs.Error = ex.Message;
            }
        }

        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ProcessArgs processArgs = (ProcessArgs)e.Result;
            // An error ends the chain.
            ProcessArgs next = processArgs.Error == "" ? processArgs.PostProcessArgs : null;
            if (next == null && this._pending.Count > 0)
            {
                next = this._pending.Dequeue();
            }
            if (next != null)
            {
                this._worker.RunWorkerAsync(next);
            }
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(processArgs);
            }
        }

        private void Process(ProcessArgs processArgs)
        {
            List<string> messages = null;
            switch (processArgs.ProcessType)
            {
                case ProcessType.Loading:
                    if ((LoadingType)processArgs.ProcessTypeArgs[0] == LoadingType.New)
                    {
                        this.Edd = this.CreateEdd();
                        this.FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), Constants.DEFAULT_FILE_DIRECTORY, Constants.DEFAULT_FILE_NAME);
                    }
                    else
                    {
                        this.Edd = Edd.Deserialize((string)processArgs.ProcessTypeArgs[1]);
                        this.FileName = (string)processArgs.ProcessTypeArgs[1];
                    }
                    this.ChangeState = ObjectChangeState.Unchanged;
                    break;
                case ProcessType.Saving:
                    string fileName = processArgs.ProcessTypeArgs != null && processArgs.ProcessTypeArgs.Length > 0 ? (string)processArgs.ProcessTypeArgs[0] : this.FileName;
                    Edd.Serialize(fileName, this.Edd);
                    this.FileName = fileName;
                    this.ChangeState = ObjectChangeState.Unchanged;
                    break;
                case ProcessType.Importing_EDD:
                    int sampleCount = this.Edd.Samples.Count;
                    messages = this.Edd.Import(processArgs.ProcessTypeArgs.Cast<string>().ToArray());
                    for (int i = sampleCount; i < this.Edd.Samples.Count; i++)
                    {
                        this.ApplySampleDefaults(this.Edd.Samples[i]);
                    }
                    this.ChangeState = ObjectChangeState.Changed;
                    break;
                case ProcessType.Exporting_EDD:
                    messages = this.Edd.Export((string)processArgs.ProcessTypeArgs[0]);
                    break;
                case ProcessType.Closing:
                    this.Edd = null;
                    break;
            }
            if (messages != null)
            {
                processArgs.Error = String.Join(Environment.NewLine, messages);
            }
        }

        /// <summary>
        /// A new dataset with the project and contact defaults from the options. A stored phase or
        /// status that is not in its list leaves the dataset's own default.
        /// </summary>
        private Edd CreateEdd()
        {
            Edd edd = new Edd();
            edd.Consultant = Settings.Default.OptionProjectConsultant;
            edd.Transmit = Settings.Default.OptionProjectTransmit;
            if (Constants.ListProjectPhase.Contains(Settings.Default.OptionProjectPhase))
            {
                edd.Phase = Settings.Default.OptionProjectPhase;
            }
            if (Constants.ListProjectStatus.Contains(Settings.Default.OptionProjectStatus))
            {
                edd.Status = Settings.Default.OptionProjectStatus;
            }
            edd.ConName = Settings.Default.OptionContactName;
            edd.ConTel = Settings.Default.OptionContactTel;
            edd.ConText = Settings.Default.OptionContactExt;
            edd.ContEmail = Settings.Default.OptionContactEm;
            return edd;
        }
    }
}
