/// <summary>
/// One character; girlNo counts from 1.
/// </summary>
public class GirlData {
	public int girlNo;
	public string name;
}
