using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Reads the tab-separated data files under Resources. Each file has a header row, and columns
/// are found by header name, so their order does not matter; empty or missing cells read as 0 or
/// "".
/// </summary>
public class DataPaser {
	public void createGirlData() {
		List<GirlData> list = new List<GirlData>();

		foreach (Dictionary<string, string> row in readTable("girl_data")) {
			GirlData data = new GirlData();
			data.girlNo = getInt(row, "girlNo");
			data.name = getString(row, "name");
			list.Add(data);
		}

		ClassSingleton<DataInfo>.Instance.girlDataList = list;
	}

	/// <summary>
	/// have comes from PlayerPrefs key PHOTO_groupNo_girlNo, the key setPhotoData writes.
	/// </summary>
	public void createPhotoData() {
		List<PhotoData> list = new List<PhotoData>();

		foreach (Dictionary<string, string> row in readTable("photo_data")) {
			PhotoData data = new PhotoData();
			data.groupNo = getInt(row, "groupNo");
			data.girlNo = getInt(row, "girlNo");
			data.have = PlayerPrefs.GetInt(photoKey(data.groupNo, data.girlNo), 0);
			list.Add(data);
		}

		ClassSingleton<DataInfo>.Instance.photoDataList = list;
	}

	public void getDayData() {
		List<DayData> list = new List<DayData>();

		foreach (Dictionary<string, string> row in readTable("day_data")) {
			DayData data = new DayData();
			data.day_no = getInt(row, "day_no");
			data.day = getString(row, "day");
			data.event_no = getInt(row, "event_no");
			list.Add(data);
		}

		ClassSingleton<DataInfo>.Instance.dayDataList = list;
	}

	/// <summary>
	/// Reads talk/talk_girlNo_dayNo, or talk/talk_girlNo_dayNo_event for the event talk. girlNo
	/// counts from 1. A missing file gives an empty list.
	/// </summary>
	public List<TalkData> getTalkData(int girlNo, int dayNo, bool eventFlag) {
		string path = "talk/talk_" + girlNo + "_" + dayNo;

		if (eventFlag) {
			path += "_event";
		}

		List<TalkData> list = new List<TalkData>();

		foreach (Dictionary<string, string> row in readTable(path)) {
			TalkData data = new TalkData();
			data.type = getInt(row, "type");
			data.tag = getInt(row, "tag");
			data.name = getString(row, "name");
			data.character = getString(row, "character");
			data.message = getString(row, "message");
			data.select1_message = getString(row, "select1_message");
			data.select1_point = getInt(row, "select1_point");
			data.select1_tag = getInt(row, "select1_tag");
			data.select2_message = getString(row, "select2_message");
			data.select2_point = getInt(row, "select2_point");
			data.select2_tag = getInt(row, "select2_tag");
			data.select3_message = getString(row, "select3_message");
			data.select3_point = getInt(row, "select3_point");
			data.select3_tag = getInt(row, "select3_tag");
			data.top_point = getInt(row, "top_point");
			list.Add(data);
		}

		return list;
	}

	public List<DialogTable> loadStory(string name) {
		List<DialogTable> list = new List<DialogTable>();

		foreach (Dictionary<string, string> row in readTable(name)) {
			DialogTable data = new DialogTable();
			data.ment = getString(row, "ment");
			data.style_change = getString(row, "style_change");
			data.end = getInt(row, "end");
			list.Add(data);
		}

		return list;
	}

	/// <summary>
	/// Stores data.have under PHOTO_groupNo_girlNo and updates the matching photo in DataInfo,
	/// adding it when the list has none.
	/// </summary>
	public void setPhotoData(PhotoData data) {
		PlayerPrefs.SetInt(photoKey(data.groupNo, data.girlNo), data.have);
		PlayerPrefs.Save();

		List<PhotoData> list = ClassSingleton<DataInfo>.Instance.photoDataList;

		for (int i = 0; i < list.Count; i++) {
			if (list[i].groupNo == data.groupNo && list[i].girlNo == data.girlNo) {
				list[i].have = data.have;
				return;
			}
		}

		PhotoData added = new PhotoData();
		added.groupNo = data.groupNo;
		added.girlNo = data.girlNo;
		added.have = data.have;
		list.Add(added);
	}

	private string photoKey(int groupNo, int girlNo) {
		return "PHOTO_" + groupNo + "_" + girlNo;
	}

	/// <summary>
	/// Splits Resources/path (tab-separated, header row first) into rows keyed by header name.
	/// Blank lines are skipped; a missing file gives no rows.
	/// </summary>
	private List<Dictionary<string, string>> readTable(string path) {
		List<Dictionary<string, string>> rows = new List<Dictionary<string, string>>();
		TextAsset asset = Resources.Load<TextAsset>(path);

		if (asset == null || string.IsNullOrEmpty(asset.text)) {
			return rows;
		}

		string[] lines = asset.text.Replace("\r", "").Split('\n');
		string[] header = lines[0].Trim('\uFEFF').Split('\t');

		for (int i = 1; i < lines.Length; i++) {
			if (lines[i].Trim().Length == 0) {
				continue;
			}

			string[] cells = lines[i].Split('\t');
			Dictionary<string, string> row = new Dictionary<string, string>();

			for (int j = 0; j < header.Length; j++) {
				row[header[j].Trim()] = j < cells.Length ? cells[j] : "";
			}

			rows.Add(row);
		}

		return rows;
	}

	private string getString(Dictionary<string, string> row, string key) {
		string value;

		return row.TryGetValue(key, out value) ? value : "";
	}

	private int getInt(Dictionary<string, string> row, string key) {
		int value;

		return int.TryParse(getString(row, key).Trim(), out value) ? value : 0;
	}
}
