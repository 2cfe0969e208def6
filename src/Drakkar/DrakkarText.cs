/*
 * Loads every TextAsset under Resources/Text on the first read of Tables. Each one becomes an
 * array of rows keyed by column name, with one dictionary for each non-empty line after the
 * header.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Drakkar
{
	// Tables of Resources/Text: tab-separated, first line the keys, a row a line
	public static class DrakkarText
	{
		static Dictionary<string, Dictionary<string, string>[]> tables;
		
		public static Dictionary<string, Dictionary<string, string>[]> Tables
		{
			get
			{
				if(tables == null)
				{
					tables = new Dictionary<string, Dictionary<string, string>[]>();
					foreach(TextAsset a in Resources.LoadAll<TextAsset>("Text")) tables[a.name] = Parse(a.text);
				}
				return tables;
			}
		}
		
		static Dictionary<string, string>[] Parse(string text)
		{
			string[] lines = text.Replace("\r", "").Split('\n');
			string[] keys = lines[0].Split('\t');
			List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
			for(int i = 1; i < lines.Length; i++)
			{
				if(lines[i].Length == 0) continue;
				string[] v = lines[i].Split('\t');
				Dictionary<string, string> row = new Dictionary<string, string>();
				// A row shorter than the header lacks the missing keys, and cells past the header
				// are dropped.
				for(int k = 0; k < keys.Length && k < v.Length; k++) row[keys[k]] = v[k];
				rows.Add(row);
			}
			return rows.ToArray();
		}
	}
}
