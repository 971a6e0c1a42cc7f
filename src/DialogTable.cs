/// <summary>
/// One row of a story file such as home_tutorial. style_change "true" marks an arrow step, and
/// end 10 marks the last row.
/// </summary>
public class DialogTable {
	public string ment;
	public string style_change;
	public int end;
}
