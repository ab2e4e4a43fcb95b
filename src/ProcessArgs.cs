/*
 * ProcessType names an operation, and ProcessArgs bundles it with arguments, an error message and
 * a chained follow-up ProcessArgs. The constructor sets the type to None, the error to empty and
 * the links to null.
 */
namespace TalneLor
{
    public enum ProcessType
    {
        Loading,
        Saving,
        Importing_EDD,
        Exporting_EDD,
        Closing,
        None
    }
    public class ProcessArgs
    {
        public ProcessType ProcessType;
        public ProcessArgs PostProcessArgs;
        public object[] ProcessTypeArgs;
        public string Error;
        public ProcessArgs()
        {
            ProcessType = ProcessType.None;
            ProcessTypeArgs = null;
            Error = string.Empty;
            PostProcessArgs = null;
        }
    }
}
