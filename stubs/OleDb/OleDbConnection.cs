// Stand-in for the Microsoft Jet 4.0 OLE DB provider's dBASE driver, which doesn't exist off
// Windows. It holds only the members that TalneLor's Dbf class calls.
using System.IO;

namespace System.Data.OleDb
{
    /// <summary>
    /// A connection to a folder of dBASE III files, each file a table named by its file name.
    /// </summary>
    public class OleDbConnection : IDisposable
    {
        /// <summary>
        /// Reads the folder from the connection string's Data Source.
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                string[] pair = part.Split(new char[] { '=' }, 2);
                if (pair.Length == 2 && pair[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    this.DataSource = pair[1].Trim();
                }
            }
        }

        /// <summary>
        /// The folder that holds the tables.
        /// </summary>
        internal string DataSource { get; private set; }

        /// <summary>
        /// Throws when the folder does not exist.
        /// </summary>
        public void Open()
        {
            if (!Directory.Exists(this.DataSource))
            {
                throw new InvalidOperationException(String.Format("The folder '{0}' does not exist.", this.DataSource));
            }
        }

        public void Dispose()
        {
        }
    }
}
