/// <summary>
/// One row of day_data: the day number, its weekday text for the title, and the home event number
/// (1 play, 2 classroom play, 3 invitation).
/// </summary>
public class DayData {
	public int day_no;
	public string day;
	public int event_no;
}
