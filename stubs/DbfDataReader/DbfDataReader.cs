// Stand-in for the DbfDataReader package, which the package registry does not serve. It reads
// real dBASE (.dbf) tables: the header, the field descriptors and the records, one at a time.
// Only the members that the messenger calls are here. Memo fields (kept in a separate .dbt/.fpt
// file) are not followed: their value is the block number stored in the table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace DbfDataReader
{
    /// <summary>
    /// One field descriptor of the table header.
    /// </summary>
    public class DbfColumn
    {
        public string ColumnName { get; set; }

        public char ColumnType { get; set; }

        public int Length { get; set; }

        public int DecimalCount { get; set; }
    }

    /// <summary>
    /// The header of a dBASE table: record count and the columns.
    /// </summary>
    public class DbfTable
    {
        public int RecordCount { get; set; }

        public List<DbfColumn> Columns { get; } = new List<DbfColumn>();
    }

    /// <summary>
    /// Reads the records of a dBASE table forward only; deleted records are skipped.
    /// </summary>
    public class DbfDataReader : IDisposable
    {
        private readonly Stream stream;
        private readonly Encoding encoding = Encoding.Latin1;
        private readonly int recordLength;
        private int recordsRead;
        private object[] values;

        public DbfDataReader(string path)
        {
            stream = File.OpenRead(path);
            byte[] header = ReadBytes(32);
            DbfTable = new DbfTable { RecordCount = BitConverter.ToInt32(header, 4) };
            int headerLength = BitConverter.ToUInt16(header, 8);
            recordLength = BitConverter.ToUInt16(header, 10);
            while (stream.Position + 32 <= headerLength)
            {
                byte[] descriptor = ReadBytes(32);
                if (descriptor[0] == 0x0D)
                {
                    break;
                }
                int nameEnd = Array.IndexOf(descriptor, (byte)0, 0, 11);
                DbfTable.Columns.Add(new DbfColumn
                {
                    ColumnName = encoding.GetString(descriptor, 0, nameEnd < 0 ? 11 : nameEnd).Trim(),
                    ColumnType = (char)descriptor[11],
                    Length = descriptor[16],
                    DecimalCount = descriptor[17]
                });
            }
            stream.Position = headerLength;
        }

        public DbfTable DbfTable { get; }

        public bool HasRows => DbfTable.RecordCount > 0;

        public object this[string name]
        {
            get
            {
                int index = DbfTable.Columns.FindIndex(column => string.Equals(column.ColumnName, name, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                {
                    throw new IndexOutOfRangeException(name);
                }
                return values[index];
            }
        }

        public object this[int index] => values[index];

        public bool Read()
        {
            while (recordsRead < DbfTable.RecordCount)
            {
                byte[] record = ReadBytes(recordLength);
                recordsRead++;
                if (record.Length < recordLength || record[0] == 0x1A)
                {
                    return false;
                }
                if (record[0] == (byte)'*')
                {
                    continue;
                }
                values = new object[DbfTable.Columns.Count];
                int offset = 1;
                for (int i = 0; i < DbfTable.Columns.Count; i++)
                {
                    DbfColumn column = DbfTable.Columns[i];
                    values[i] = Parse(column, encoding.GetString(record, offset, column.Length));
                    offset += column.Length;
                }
                return true;
            }
            return false;
        }

        private static object Parse(DbfColumn column, string text)
        {
            string value = text.Trim();
            switch (column.ColumnType)
            {
                case 'N':
                case 'F':
                    return decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal number) ? number : null;
                case 'D':
                    return DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date : null;
                case 'L':
                    return value.Length == 0 || value == "?" ? null : "TtYy".Contains(value[0]);
                default:
                    return value.TrimEnd('\0');
            }
        }

        private byte[] ReadBytes(int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    Array.Resize(ref buffer, read);
                    break;
                }
                read += n;
            }
            return buffer;
        }

        public void Dispose()
        {
            stream.Dispose();
        }
    }
}
