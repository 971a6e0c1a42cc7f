/// <summary>
/// Texts the home screen rotates through.
/// </summary>
public class StringDatas
{
	public string[] TIP_MESSAGE = {
		"Buy clothes and hair to raise your charm.",
		"Talk every day to get closer to her.",
		"The answer hint shows her favourite reply."
	};
}
