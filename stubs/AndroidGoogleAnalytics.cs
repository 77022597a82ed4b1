// Stand-in for the Android analytics plug-in, which can't run here: it sends nothing and prints
// the view it would send.
namespace SA.Common.Pattern
{
	public class Singleton<T> where T : new()
	{
		static T instance;
		public static T Instance => instance ??= new T();
	}
}

public class AndroidGoogleAnalytics : SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>
{
	public void SendView(string view) => System.Console.WriteLine("analytics view: " + view);
}
