// Stand-in for the CSV reader library (namespace Csv): parses CSV text record by record and keeps the records read so far.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Csv
{
	public class CsvParseException : Exception
	{
		public CsvParseException(string message) : base(message)
		{
		}
	}

	public class ParseErrorEventArgs : EventArgs
	{
		public CsvParseException Error { get; private set; }
		public ParseErrorAction Action { get; set; }

		public ParseErrorEventArgs(CsvParseException error, ParseErrorAction defaultAction)
		{
			Error = error;
			Action = defaultAction;
		}
	}

	/// <summary>
	/// Reads records separated by line breaks and fields separated by the delimiter. A field in
	/// double quotes may hold delimiters and line breaks, and "" stands for one quote in it. Empty
	/// lines are skipped. With hasHeaders the first record names the fields. Each record must
	/// have as many fields as the first one; a shorter one is handled by MissingFieldAction, any
	/// other malformed record by DefaultParseErrorAction (RaiseEvent hands it to ParseError,
	/// whose handler may change the action; one left at RaiseEvent throws). Every record read is
	/// cached, so the reader can be moved back (MoveTo) and the cache sorted (Sort).
	/// </summary>
	public class CachedCsvReader : IDisposable
	{
		TextReader reader;
		readonly bool hasHeaders;
		readonly char delimiter;
		string[] headers;
		Dictionary<string, int> headerIndexes;
		int fieldCount = -1;
		readonly List<string[]> records = new List<string[]>();
		int currentIndex = -1;
		bool endOfInput;
		bool firstChar = true;

		public MissingFieldAction MissingFieldAction { get; set; }
		public ParseErrorAction DefaultParseErrorAction { get; set; }
		public ValueTrimmingOptions TrimmingOptions { get; set; }
		public event EventHandler<ParseErrorEventArgs> ParseError;

		public CachedCsvReader(TextReader reader, bool hasHeaders) : this(reader, hasHeaders, ',')
		{
		}

		public CachedCsvReader(TextReader reader, bool hasHeaders, char delimiter)
		{
			if (reader == null) {
				throw new ArgumentNullException("reader");
			}
			this.reader = reader;
			this.hasHeaders = hasHeaders;
			this.delimiter = delimiter;
		}

		public bool HasHeaders
		{
			get { return hasHeaders; }
		}

		/// <summary>
		/// Fields per record: the header's count, or the first record's.
		/// </summary>
		public int FieldCount
		{
			get
			{
				EnsureStarted();
				return Math.Max(fieldCount, 0);
			}
		}

		public string[] GetFieldHeaders()
		{
			EnsureStarted();
			return headers == null ? new string[0] : (string[])headers.Clone();
		}

		/// <summary>
		/// The index of the field with this header, or -1.
		/// </summary>
		public int GetFieldIndex(string header)
		{
			EnsureStarted();
			int index;
			return headerIndexes != null && headerIndexes.TryGetValue(header, out index) ? index : -1;
		}

		/// <summary>
		/// Index of the current record among the cached ones, -1 before the first.
		/// </summary>
		public long CurrentRecordIndex
		{
			get { return currentIndex; }
		}

		public string this[int field]
		{
			get
			{
				string[] record = CurrentRecord();
				if (field < 0 || field >= record.Length) {
					throw new ArgumentOutOfRangeException("field", field, "the record has " + record.Length + " fields");
				}
				return record[field];
			}
		}

		public string this[string field]
		{
			get
			{
				int index = GetFieldIndex(field);
				if (index < 0) {
					throw new ArgumentException("no field has the header '" + field + "'", "field");
				}
				return this[index];
			}
		}

		/// <summary>
		/// Moves to the next record, from the cache or from the text; false at the end.
		/// </summary>
		public bool ReadNextRecord()
		{
			if (currentIndex + 1 < records.Count) {
				currentIndex++;
				return true;
			}
			if (ReadRecordIntoCache()) {
				currentIndex = records.Count - 1;
				return true;
			}
			currentIndex = records.Count;
			return false;
		}

		/// <summary>
		/// A copy of the current record's fields.
		/// </summary>
		public string[] getCurrentRecord()
		{
			return (string[])CurrentRecord().Clone();
		}

		/// <summary>
		/// Reads every remaining record into the cache and leaves the reader past the last.
		/// </summary>
		public void ReadToEnd()
		{
			while (ReadRecordIntoCache()) {
			}
			currentIndex = records.Count;
		}

		/// <summary>
		/// Makes the given record current (-1: before the first), reading on as far as needed.
		/// </summary>
		public bool MoveTo(long record)
		{
			if (record < -1) {
				return false;
			}
			while (record >= records.Count && ReadRecordIntoCache()) {
			}
			if (record >= records.Count) {
				currentIndex = records.Count;
				return false;
			}
			currentIndex = (int)record;
			return true;
		}

		/// <summary>
		/// Orders the cached records by one field, as numbers where both values are numbers.
		/// Records with equal values keep their order.
		/// </summary>
		public void Sort(int field, ListSortDirection direction)
		{
			Comparer<string> comparer = Comparer<string>.Create(CompareValues);
			List<string[]> sorted = direction == ListSortDirection.Ascending
				? records.OrderBy(r => field < r.Length ? r[field] : null, comparer).ToList()
				: records.OrderByDescending(r => field < r.Length ? r[field] : null, comparer).ToList();
			records.Clear();
			records.AddRange(sorted);
		}

		public void Dispose()
		{
			if (reader != null) {
				reader.Dispose();
				reader = null;
			}
		}

		static int CompareValues(string a, string b)
		{
			double x, y;
			if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out x)
				&& double.TryParse(b, NumberStyles.Float, CultureInfo.InvariantCulture, out y)) {
				return x.CompareTo(y);
			}
			return string.CompareOrdinal(a, b);
		}

		string[] CurrentRecord()
		{
			if (currentIndex < 0 || currentIndex >= records.Count) {
				throw new InvalidOperationException("there is no current record");
			}
			return records[currentIndex];
		}

		void EnsureStarted()
		{
			// Reading the first record learns the field count; it stays cached for ReadNextRecord.
			if (fieldCount < 0 && !endOfInput) {
				ReadRecordIntoCache();
			}
		}

		bool ReadRecordIntoCache()
		{
			while (true) {
				if (reader == null) {
					if (endOfInput) {
						return false;
					}
					throw new ObjectDisposedException("CachedCsvReader");
				}
				List<string> fields;
				try {
					fields = ParseRecord();
				} catch (CsvParseException e) {
					if (HandleParseError(e)) {
						SkipLine();
						continue;
					}
					throw;
				}
				if (fields == null) {
					endOfInput = true;
					return false;
				}
				if (fieldCount < 0) {
					fieldCount = fields.Count;
					if (hasHeaders) {
						headers = fields.ToArray();
						headerIndexes = new Dictionary<string, int>();
						for (int i = 0; i < headers.Length; i++) {
							headerIndexes.TryAdd(headers[i], i);
						}
						continue;
					}
				}
				string[] record = CheckFieldCount(fields);
				if (record == null) {
					continue;
				}
				records.Add(record);
				return true;
			}
		}

		/// <summary>
		/// The record as stored, padded where fields are missing; null to skip it.
		/// </summary>
		string[] CheckFieldCount(List<string> fields)
		{
			if (fields.Count == fieldCount) {
				return fields.ToArray();
			}
			if (fields.Count < fieldCount && MissingFieldAction != MissingFieldAction.ParseError) {
				string filler = MissingFieldAction == MissingFieldAction.ReplaceByEmpty ? string.Empty : null;
				while (fields.Count < fieldCount) {
					fields.Add(filler);
				}
				return fields.ToArray();
			}
			CsvParseException error = new CsvParseException("data record " + (records.Count + 1) + " has " + fields.Count + " fields, " + fieldCount + " expected");
			if (HandleParseError(error)) {
				return null;
			}
			throw error;
		}

		/// <summary>
		/// True when the bad record is to be skipped.
		/// </summary>
		bool HandleParseError(CsvParseException error)
		{
			ParseErrorAction action = DefaultParseErrorAction;
			if (action == ParseErrorAction.RaiseEvent) {
				ParseErrorEventArgs args = new ParseErrorEventArgs(error, action);
				if (ParseError != null) {
					ParseError(this, args);
				}
				action = args.Action;
			}
			return action == ParseErrorAction.AdvanceToNextLine;
		}

		void SkipLine()
		{
			int c;
			do {
				c = reader.Read();
			} while (c != -1 && c != '\n');
		}

		/// <summary>
		/// The fields of the next non-empty line, or null at the end of the text.
		/// </summary>
		List<string> ParseRecord()
		{
			int c = reader.Read();
			if (firstChar) {
				firstChar = false;
				if (c == '\uFEFF') {
					c = reader.Read();
				}
			}
			while (c == '\r' || c == '\n') {
				c = reader.Read();
			}
			if (c == -1) {
				return null;
			}
			List<string> fields = new List<string>();
			StringBuilder value = new StringBuilder();
			while (true) {
				value.Length = 0;
				bool quoted = c == '"';
				if (quoted) {
					while (true) {
						c = reader.Read();
						if (c == -1) {
							throw new CsvParseException("a quoted field is not closed at the end of the text");
						}
						if (c == '"') {
							if (reader.Peek() == '"') {
								reader.Read();
								value.Append('"');
								continue;
							}
							c = reader.Read();
							break;
						}
						value.Append((char)c);
					}
					while (c == ' ' || c == '\t') {
						c = reader.Read();
					}
					if (c != delimiter && c != '\r' && c != '\n' && c != -1) {
						throw new CsvParseException("'" + (char)c + "' follows a closing quote");
					}
				} else {
					while (c != delimiter && c != '\r' && c != '\n' && c != -1) {
						value.Append((char)c);
						c = reader.Read();
					}
				}
				fields.Add(Trim(value.ToString(), quoted));
				if (c == delimiter) {
					c = reader.Read();
					continue;
				}
				if (c == '\r' && reader.Peek() == '\n') {
					reader.Read();
				}
				return fields;
			}
		}

		string Trim(string value, bool quoted)
		{
			ValueTrimmingOptions wanted = quoted ? ValueTrimmingOptions.QuotedOnly : ValueTrimmingOptions.UnquotedOnly;
			return (TrimmingOptions & wanted) != 0 ? value.Trim() : value;
		}
	}
}
