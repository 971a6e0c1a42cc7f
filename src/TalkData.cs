/// <summary>
/// One row of a talk file. type 1 is a line, 2 a choice, 3 a gift or photo; name "0" is the
/// player's own line. Rows with a tag belong to the branch of the choice carrying that tag.
/// </summary>
public class TalkData {
	public int type;
	public int tag;
	public string name;
	public string character;
	public string message;
	public string select1_message;
	public string select2_message;
	public string select3_message;
	public int select1_point;
	public int select2_point;
	public int select3_point;
	public int select1_tag;
	public int select2_tag;
	public int select3_tag;
	public int top_point;
}
