// Stand-in for yutokun's CSVParser (yutokun.CSVParser, Delimiter): the parsing is handed to CsvHelper.
using System.Collections.Generic;
using CsvHelper;

namespace yutokun
{
    public enum Delimiter
    {
        Auto,
        Comma,
        Tab,
    }

    public static class CSVParser
    {
        /// <summary>
        /// Every row, the header row included, as a list of its fields; quoted fields may hold
        /// delimiters, doubled quotes and line breaks. Auto reads commas.
        /// </summary>
        public static List<List<string>> LoadFromString(string data, Delimiter delimiter = Delimiter.Auto)
        {
            var options = new CsvReaderOptions
            {
                HasHeader = false,
                Separator = delimiter == Delimiter.Tab ? '\t' : ',',
                AllowLineBreaksInQuotes = true,
            };
            var rows = new List<List<string>>();
            using CsvReader reader = CsvReader.FromText(data ?? "", options);
            while (reader.Read())
            {
                var row = new List<string>(reader.FieldCount);
                for (int i = 0; i < reader.FieldCount; i++)
                    row.Add(reader.GetString(i));
                rows.Add(row);
            }
            return rows;
        }
    }
}
