using System.Collections.Generic;

/// <summary>
/// Tab-separated text: one row a line, cells split on tabs. Blank lines are skipped; with a
/// header the first line is not a data row.
/// </summary>
public class TSVFileReader
{
	private readonly List<string[]> m_rows = new List<string[]>();

	public TSVFileReader(string text, bool hasHeader)
	{
		bool skipHeader = hasHeader;
		foreach (string rawLine in text.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			if (line.Length == 0)
			{
				continue;
			}
			if (skipHeader)
			{
				skipHeader = false;
				continue;
			}
			m_rows.Add(line.Split('\t'));
		}
	}

	public int NumRows
	{
		get { return m_rows.Count; }
	}

	/// <summary>
	/// The cell's text, or "" when the row or the column is not there.
	/// </summary>
	public string GetString(int row, int column)
	{
		if (row < 0 || row >= m_rows.Count)
		{
			return string.Empty;
		}
		string[] cells = m_rows[row];
		if (column < 0 || column >= cells.Length)
		{
			return string.Empty;
		}
		return cells[column];
	}
}
