/*
 * Reads the "Credits" text resource as TSV rows and turns each row into a CreditsEntry. Rows with
 * an empty type column are skipped.
 */
using System.Collections.Generic;
using MelriLor;
using System;
using UnityEngine;

public class CreditsData {
	public List<CreditsEntry> Entries;
    string m_textResource = "Credits";

	public CreditsData() 
	{
		
	}

	/// <summary>
	/// Each call rebuilds Entries from the resource.
	/// </summary>
	public void Load() 
	{
        if (Entries != null) 
		{
            
            Entries.Clear();
        }

		Entries = new List<CreditsEntry>();

        var textAsset = Resources.Load(m_textResource) as TextAsset;
        TSVFileReader reader = new TSVFileReader(textAsset.text, true);

        for (int i = 0; i < reader.NumRows; ++i) 
		{
            CreditsEntry entry = CreditsEntry.Create(reader, i);
            if (entry != null) 
			{
                Entries.Add(entry);
            }
        }
	}


}

public class CreditsEntry {

	public enum EntryType
	{
		Header,
		Entry,
		Space,
		Copyright,
        Version,
		Invalid
	};

	public CreditsEntry() {

	}

	public string Text { get; private set; }
	public EntryType Type { get; private set; }

	// FACTORY METHODS

	public static CreditsEntry Create(TSVFileReader data, int row)
	{
		CreditsEntry newEntry = new CreditsEntry();

	    newEntry.Text = data.GetString(row, 0);

		string typeString = data.GetString (row, 1);
		if (!string.IsNullOrEmpty(typeString)) {
			newEntry.Type = (EntryType)Enum.Parse(typeof(EntryType), typeString);
		} else {
			return null;
		}

		return newEntry;
	}
}
