using System.Collections.Generic;

/// <summary>
/// Game data filled by DataPaser when Main starts. The lists start empty, so readers never get
/// null before the data is loaded.
/// </summary>
public class DataInfo {
	public List<GirlData> girlDataList = new List<GirlData>();
	public List<PhotoData> photoDataList = new List<PhotoData>();
	public List<DayData> dayDataList = new List<DayData>();

	public List<DayData> getDayDataList() {
		return dayDataList;
	}
}
