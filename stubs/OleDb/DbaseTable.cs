// Stand-in for the Microsoft Jet 4.0 OLE DB provider's dBASE driver, which doesn't exist off
// Windows: the dBASE III file that one table is kept in.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace System.Data.OleDb
{
    /// <summary>
    /// A dBASE III file read whole: its fields, and its records as the text they hold.
    /// </summary>
    internal class DbaseTable
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private string _fileName;
        private List<string> _names = new List<string>();
        private List<char> _types = new List<char>();
        private List<int> _widths = new List<int>();
        // Each record is its deletion flag followed by every field's text at its full width.
        private List<string> _records = new List<string>();

        /// <summary>
        /// Reads the header, field descriptors and records of the file.
        /// </summary>
        public DbaseTable(string fileName)
        {
            this._fileName = fileName;
            byte[] bytes = File.ReadAllBytes(fileName);
            int recordCount = BitConverter.ToInt32(bytes, 4);
            int headerLength = BitConverter.ToInt16(bytes, 8);
            int recordLength = BitConverter.ToInt16(bytes, 10);
            for (int offset = 32; bytes[offset] != 0x0D; offset += 32)
            {
                this._names.Add(Latin1.GetString(bytes, offset, 11).TrimEnd('\0'));
                this._types.Add((char)bytes[offset + 11]);
                this._widths.Add(bytes[offset + 16]);
            }
            for (int i = 0; i < recordCount; i++)
            {
                this._records.Add(Latin1.GetString(bytes, headerLength + i * recordLength, recordLength));
            }
        }

        /// <summary>
        /// Adds a field at the end, blank in every record.
        /// </summary>
        public void AddField(string name, char type, int width)
        {
            if (this.IndexOf(name) > -1)
            {
                throw new InvalidOperationException(String.Format("Field '{0}' already exists.", name));
            }
            if (name.Length > 10 || width < 1 || width > 254)
            {
                throw new InvalidOperationException(String.Format("Field '{0}' of width {1} does not fit dBASE III.", name, width));
            }
            this._names.Add(name);
            this._types.Add(type);
            this._widths.Add(width);
            for (int i = 0; i < this._records.Count; i++)
            {
                this._records[i] += new string(' ', width);
            }
        }

        /// <summary>
        /// Removes a field and its text from every record.
        /// </summary>
        public void DropField(string name)
        {
            int index = this.IndexOf(name);
            if (index < 0)
            {
                throw new InvalidOperationException(String.Format("Field '{0}' does not exist.", name));
            }
            int offset = 1;
            for (int i = 0; i < index; i++)
            {
                offset += this._widths[i];
            }
            for (int i = 0; i < this._records.Count; i++)
            {
                this._records[i] = this._records[i].Remove(offset, this._widths[index]);
            }
            this._names.RemoveAt(index);
            this._types.RemoveAt(index);
            this._widths.RemoveAt(index);
        }

        /// <summary>
        /// Adds a record from values by field name: text left-aligned, numbers right-aligned, dates
        /// as yyyyMMdd; a missing or null value is left blank.
        /// </summary>
        public void AddRecord(Dictionary<string, string> values)
        {
            foreach (string name in values.Keys)
            {
                if (this.IndexOf(name) < 0)
                {
                    throw new InvalidOperationException(String.Format("Field '{0}' does not exist.", name));
                }
            }
            StringBuilder record = new StringBuilder(" ");
            for (int i = 0; i < this._names.Count; i++)
            {
                string value;
                values.TryGetValue(this._names[i], out value);
                value = value ?? "";
                if (value.Length > this._widths[i])
                {
                    throw new InvalidOperationException(String.Format("Value '{0}' is wider than field '{1}'.", value, this._names[i]));
                }
                record.Append(this._types[i] == 'N' ? value.PadLeft(this._widths[i]) : value.PadRight(this._widths[i]));
            }
            this._records.Add(record.ToString());
        }

        /// <summary>
        /// Writes the header, field descriptors, records and end marker back to the file.
        /// </summary>
        public void Save()
        {
            int recordLength = 1;
            foreach (int width in this._widths)
            {
                recordLength += width;
            }
            using (BinaryWriter writer = new BinaryWriter(File.Create(this._fileName)))
            {
                DateTime today = DateTime.Today;
                writer.Write(new byte[] { 0x03, (byte)(today.Year - 1900), (byte)today.Month, (byte)today.Day });
                writer.Write(this._records.Count);
                writer.Write((short)(32 + 32 * this._names.Count + 1));
                writer.Write((short)recordLength);
                writer.Write(new byte[20]);
                for (int i = 0; i < this._names.Count; i++)
                {
                    byte[] descriptor = new byte[32];
                    Latin1.GetBytes(this._names[i]).CopyTo(descriptor, 0);
                    descriptor[11] = (byte)this._types[i];
                    descriptor[16] = (byte)this._widths[i];
                    writer.Write(descriptor);
                }
                writer.Write((byte)0x0D);
                foreach (string record in this._records)
                {
                    writer.Write(Latin1.GetBytes(record));
                }
                writer.Write((byte)0x1A);
            }
        }

        private int IndexOf(string name)
        {
            return this._names.FindIndex(n => n.Equals(name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
