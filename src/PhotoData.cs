/// <summary>
/// One photo of the album; have is 1 once the photo is owned.
/// </summary>
public class PhotoData {
	public int groupNo;
	public int girlNo;
	public int have;
}
