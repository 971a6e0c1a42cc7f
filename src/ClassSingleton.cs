/// <summary>
/// A plain class made on first use and shared from then on.
/// </summary>
public class ClassSingleton<T> where T : class, new()
{
	static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new T ();
			}
			return instance;
		}
	}
}
