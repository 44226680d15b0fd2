// Stands in for Stan's Assets Android Native's SA_Singleton<T> (the plugin's singleton accessor).
// Here the managers are plain classes; Instance makes the one instance on first use.
public static class SA_Singleton<T> where T : class, new()
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
				_instance = new T();
			return _instance;
		}
	}
}
