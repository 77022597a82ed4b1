// Does the engine's part: builds the scene that the editor would hold, then runs frames and presses
// the buttons typed on standard input.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
	/// <summary>
	/// Manager's public fields whose names end in Canvas or Panel. Build gives each one a new
	/// object named after the field, and Open reports the active ones in this array's order.
	/// </summary>
	static readonly FieldInfo[] canvases = typeof(Manager).GetFields().Where(f => f.Name.EndsWith("Canvas") || f.Name.EndsWith("Panel")).ToArray();

	static GameObject Make(string name, Transform parent = null)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent);
		return g;
	}

	static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	public static Manager Build()
	{
		Make<Camera>("Main Camera").gameObject.AddComponent<CameraFollow>();
		SoundManager sound = Make<SoundManager>("SoundManager");
		sound.buttonPress = Make<AudioSource>("ButtonSound", sound.transform);
		sound.swipeUpDown = Make<AudioSource>("SwipeSound", sound.transform);
		sound.bgMusic = Make<AudioSource>("Music", sound.transform);
		sound.bgMusic.Play();
		MyGameCenter center = Make<MyGameCenter>("MyGameCenter");
		center.RateUsBtn = Make<Button>("RateUsBtn", center.transform);
		center.fblikeBtn = Make<Button>("FbLikeBtn", center.transform);
		Make<GoogleAdMobTab>("Add");
		Make("RedLine");
		Transform obstacles = Make("AllObstacles").transform;
		// These three start under AllObstacles, and Touch later adds its coins and obstacles under
		// the same object, which it finds by name.
		for(int i = 0; i < 3; i++)
			Make<Collider>("Obstacle", obstacles);
		GameObject truck = Make("ObstacleTruckController");
		// The position is set before ObstacleTruck is added. Adding it runs its Awake, which
		// stores this point as the place ResetTruck returns to.
		truck.transform.position = new Vector3(0f, 0f, 100f);
		truck.AddComponent<ObstacleTruck>();
		RenderSettings.fogColor = new Color(0.5f, 0.5f, 0.5f);

		// Prefabs sit under an inactive holder, so Find can't see them and they don't wake.
		Transform prefabs = Make("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		GameObject holder = Make("Manager");
		// The holder stays inactive while the fields below are filled, so Manager's Awake cannot
		// run on a half-built scene. Activating it at the end wakes it.
		holder.SetActive(false);
		Manager m = holder.AddComponent<Manager>();
		foreach(FieldInfo f in canvases)
			f.SetValue(m, Make(f.Name));
		foreach(FieldInfo f in typeof(Manager).GetFields().Where(f => f.FieldType == typeof(Text)))
			f.SetValue(m, Text(f.Name, null));
		GameOverMenu menu = m.gameOverCanvas.AddComponent<GameOverMenu>();
		menu.scoreText = Text("GameOverScore", m.gameOverCanvas.transform);
		menu.bestText = Text("GameOverBest", m.gameOverCanvas.transform);
		m.BoosterBtn = Make<Button>("BoosterBtn", m.GamePlayCanvas.transform);
		m.BoosterBtn.gameObject.SetActive(false);
		m.BoostFillImage = Make<Image>("BoostFill", m.BoosterBtn.transform);
		m.allFogColors = new[] { new Color(0.9f, 0.6f, 0.4f), new Color(0.3f, 0.4f, 0.8f), new Color(0.6f, 0.8f, 0.6f) };
		m.allCarPrefabs = new GameObject[2];
		for(int i = 0; i < m.allCarPrefabs.Length; i++)
		{
			m.allCarPrefabs[i] = Make("Car" + i, prefabs);
			m.allCarPrefabs[i].AddComponent<PlayerControl>();
			Make("BoostFlames1", m.allCarPrefabs[i].transform);
			Make("BoostFlames2", m.allCarPrefabs[i].transform);
		}
		holder.SetActive(true);
		return m;
	}

	static Text Text(string name, Transform parent)
	{
		Text text = Make<Text>(name, parent);
		text.text = "0";
		return text;
	}

	// The physics' part: puts a coin or an obstacle on the road and reports its trigger to the car.
	public static void Touch(bool coin)
	{
		// Needs active objects named AllObstacles and Car, or Find returns null and this throws.
		// The tag copies the name, Coin or Obstacle, and PlayerControl treats only Coin as a coin
		// and anything else as a crash.
		Collider thing = Make<Collider>(coin ? "Coin" : "Obstacle", GameObject.Find("AllObstacles").transform);
		thing.gameObject.tag = thing.gameObject.name;
		// Engine.Call finds private methods too, so the private OnTriggerEnter is reached.
		GameObject.Find("Car").SendMessage("OnTriggerEnter", thing);
	}

	public static string Open(Manager m)
	{
		// Only activeSelf is checked, so a canvas counts as open even under an inactive parent.
		// With two canvases active the result reads, for example, gameOverCanvas,GamePlayCanvas.
		return string.Join(",", canvases.Where(f => ((GameObject)f.GetValue(m)).activeSelf).Select(f => f.Name));
	}

	static string Status(Manager m)
	{
		// Shows the total coin text of whichever screen is up: game over first, then the free-coin
		// canvas, and otherwise the main one.
		Text total = m.gameOverCanvas.activeSelf ? m.GameOverTotalCoin_txt : m.FreeCoinCanvas.activeSelf ? m.totalcoinFreecoins_txt : m.totalcoin_txt;
		Color fog = RenderSettings.fogColor;
		return $"state={m.currentGameState} score={m.ScoreText.text} coins={m.coincount_text.text} total={total.text} best={m.highScore} open={Open(m)}"
			+ $" booster={(m.BoosterBtn.gameObject.activeSelf ? "shown" : "hidden")} fill={m.BoostFillImage.fillAmount:0.00} speed={m.obstacleSpeed.z} fog={fog.r:0.00}/{fog.g:0.00}/{fog.b:0.00}";
	}

	public static void Main()
	{
		Manager m = Build();
		Console.WriteLine(Status(m));
		string line;
		while((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Only public instance methods declared on Manager itself count as buttons, so
			// inherited ones are not found.
			MethodInfo button = typeof(Manager).GetMethod(line, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			// A number runs that many frames of 1/60 s each, so 60 is one second at timeScale 1.
			// Numbers are tried before coin and crash, and those before button names.
			if(int.TryParse(line, out int frames))
			{
				for(int i = 0; i < frames; i++)
					Engine.Frame(1f / 60f);
			}
			else if(line == "coin" || line == "crash")
				Touch(line == "coin");
			else if(button != null && button.GetParameters().Length == 0)
				button.Invoke(m, null);
			else
			{
				// Anything else, including a Manager method that takes parameters, is rejected and
				// no status line follows.
				Console.WriteLine("unknown command");
				continue;
			}
			Console.WriteLine(Status(m));
		}
	}
}
