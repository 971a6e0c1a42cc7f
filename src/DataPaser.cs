using UnityEngine;

using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Reads the tab-separated data files under Resources into their row classes. Each file has a
/// header row naming the row class's fields; empty number cells read as 0.
/// </summary>
public class DataPaser {
	public void createGirlData() {
		ClassSingleton<DataInfo>.Instance.girlDataList = readTable<GirlData>("girl_data");
	}

	/// <summary>
	/// have comes from PlayerPrefs key PHOTO_groupNo_girlNo, the key setPhotoData writes.
	/// </summary>
	public void createPhotoData() {
		List<PhotoData> list = readTable<PhotoData>("photo_data");

		foreach (PhotoData data in list) {
			data.have = PlayerPrefs.GetInt(photoKey(data), 0);
		}

		ClassSingleton<DataInfo>.Instance.photoDataList = list;
	}

	public void getDayData() {
		ClassSingleton<DataInfo>.Instance.dayDataList = readTable<DayData>("day_data");
	}

	/// <summary>
	/// Reads talk/talk_girlNo_dayNo, or talk/talk_girlNo_dayNo_event for the event talk. girlNo
	/// counts from 1. A missing file gives an empty list.
	/// </summary>
	public List<TalkData> getTalkData(int girlNo, int dayNo, bool eventFlag) {
		return readTable<TalkData>("talk/talk_" + girlNo + "_" + dayNo + (eventFlag ? "_event" : ""));
	}

	public List<DialogTable> loadStory(string name) {
		return readTable<DialogTable>(name);
	}

	public void setPhotoData(PhotoData data) {
		PlayerPrefs.SetInt(photoKey(data), data.have);

		foreach (PhotoData photo in ClassSingleton<DataInfo>.Instance.photoDataList) {
			if (photo.groupNo == data.groupNo && photo.girlNo == data.girlNo) {
				photo.have = data.have;
			}
		}
	}

	private string photoKey(PhotoData data) {
		return "PHOTO_" + data.groupNo + "_" + data.girlNo;
	}

	private List<T> readTable<T>(string path) where T : new() {
		List<T> rows = new List<T>();
		TextAsset asset = Resources.Load<TextAsset>(path);

		if (asset == null) {
			return rows;
		}

		string[] lines = asset.text.Replace("\r", "").Split('\n');
		string[] header = lines[0].Split('\t');

		for (int i = 1; i < lines.Length; i++) {
			if (lines[i].Trim().Length == 0) {
				continue;
			}

			string[] cells = lines[i].Split('\t');
			T row = new T();

			for (int j = 0; j < header.Length && j < cells.Length; j++) {
				FieldInfo field = typeof(T).GetField(header[j]);
				bool number = field.FieldType == typeof(int);
				field.SetValue(row, number ? (object)(cells[j] == "" ? 0 : int.Parse(cells[j])) : cells[j]);
			}

			rows.Add(row);
		}

		return rows;
	}
}
