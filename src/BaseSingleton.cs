// 씬이 바뀌어도 데이터를 유지하는 싱글톤. MonoBehaviour가 아니며 처음 쓸 때 만들어짐.
public class BaseSingleton<T> where T : class, new()
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (null == instance)
				instance = new T();

			return instance;
		}
	}
}
