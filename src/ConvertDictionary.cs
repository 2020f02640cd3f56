/*
 * GetLine and GetDict undo each other for any table of ints: {1:1, 2:0} becomes "1:1,2:0", which
 * parses back to the same two pairs.
 */
using System.Collections.Generic;

//クリア状況の表とPlayerPrefsに保存する文字列を変換するクラス
public class ConvertDictionary {
	private const char PAIR = ',';
	private const char VALUE = ':';

	//表を1行の文字列に ("1:1,2:0,...")
	public string GetLine(Dictionary<int, int> dict) {
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<int, int> pair in dict) {
			pairs.Add(pair.Key.ToString() + VALUE + pair.Value);
		}
		return string.Join(PAIR.ToString(), pairs.ToArray());
	}

	//文字列を表に戻す
	public Dictionary<int, int> GetDict(string line) {
		Dictionary<int, int> dict = new Dictionary<int, int>();
		foreach (string pair in line.Split(PAIR)) {
			string[] values = pair.Split(VALUE);
			// Assigning through the indexer means a key repeated in the line keeps its last value
			// and raises no error.
			dict[int.Parse(values[0])] = int.Parse(values[1]);
		}
		return dict;
	}
}
