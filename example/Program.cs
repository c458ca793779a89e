// The start, in the engine's part: builds the scene, plays frames, relays keys and buttons from stdin.
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
	/// <summary>
	/// Holds the manager of the current scene; Build replaces it on each load of scene 1, and Do
	/// and Screen read it.
	/// </summary>
	public static SurvivalModeManager m;

	static T Make<T>() where T : Component => new GameObject().AddComponent<T>();
	static int On(GameObject g) => g.activeSelf ? 1 : 0;

	public static void Build(int[] waves) {
		m = Make<SurvivalModeManager>();
		// Of the six panels only indexes 3 and 5 start active, so Screen first shows panels
		// 000101.
		m.LevelPanels = Enumerable.Range(0, 6).Select(i => new GameObject()).ToArray();
		for (int i = 0; i < 6; i++) m.LevelPanels[i].SetActive(i == 3 || i == 5);
		m.play = Make<FPSPlayer>();
		m.Player = m.play.gameObject;
		m.Player.AddComponent<FPSRigidBodyWalker>();
		m.Car = new GameObject();
		m.TimerText = Make<Text>();
		m.TotalTime = Make<Text>();
		m.TotalCash = Make<Text>();
		m.Killed = Make<Text>();
		m.Killed2 = Make<Text>();
		m.Health = Make<Slider>();
		m.RevivePanel = new GameObject();
		m.RevivePanel.SetActive(false);
		// The banner is the grandparent of WayTextPresentation, and Screen reports the banner's
		// activeSelf rather than the text's own.
		var banner = new GameObject();
		banner.SetActive(false);
		m.WayTextPresentation = Make<Text>();
		m.WayTextPresentation.transform.parent = new GameObject().transform;
		m.WayTextPresentation.transform.parent.parent = banner.transform;
		m.GenerationPoints = Enumerable.Range(0, 6).Select(i => new GameObject().transform).ToArray();
		// The single enemy template carries CharacterDamage and AI, and Instantiate copies those
		// component types onto each spawned enemy.
		m.PrefabeToGenerate = new[] { Make<CharacterDamage>().gameObject };
		m.PrefabeToGenerate[0].AddComponent<AI>();
		m.WayNumbering = waves;
		AdsManager.instance = Make<AdsManager>();
		AplovinAd.instance = Make<AplovinAd>();
		AplovinAd.instance.fpsMainPlayer = m.Player;
	}

	public static void Load(int[] waves) {
		// Only index 1 builds objects, so loading scene 0 leaves an empty scene, which ends the
		// loop in Main.
		SceneManager.build = i => { if (i == 1) Build(waves); };
		SceneManager.LoadScene(1);
	}

	public static void Do(string line) {
		var words = line.Split(' ');
		// A number runs that many seconds, so 2.5 gives 150 frames; any other word is a command
		// followed by one frame, since Math.Round(1/60f*60) is 1.
		if (!float.TryParse(words[0], CultureInfo.InvariantCulture, out var seconds)) {
			seconds = 1 / 60f;
			// The key lasts only this frame, because Engine.Run clears Input.key after each
			// frame's Update.
			if (words[0] == "Escape") Input.key = KeyCode.Escape;
			else if (words[0] == "hp") m.play.hitPoints = int.Parse(words[1]);
			else if (words[0] == "kill") {
				// Only the first enemy that follows the player dies: its onDie listeners run, then
				// it is removed; if no enemy is chasing, nothing happens.
				foreach (var enemy in Object.FindObjectsOfType<AI>().Where(a => a.followPlayer).Take(1)) {
					enemy.gameObject.GetComponent<CharacterDamage>().onDie.Invoke();
					Object.Destroy(enemy.gameObject);
				}
			} else {
				// Every remaining word must be an integer or int.Parse throws; a method name with
				// no public overload taking those int parameters is skipped by the null check.
				var args = words.Skip(1).Select(w => (object)int.Parse(w)).ToArray();
				m.GetType().GetMethod(words[0], args.Select(a => a.GetType()).ToArray())?.Invoke(m, args);
			}
		}
		Engine.Run(seconds);
	}

	public static string Screen() {
		if (SceneManager.GetActiveScene().buildIndex == 0) return "scene 0";
		var text = m.WayTextPresentation;
		var player = m.Player.transform;
		return $"scene 1 | clock {m.TimerText.text} | banner {(text.transform.parent.parent.gameObject.activeSelf ? text.text : "hidden")}"
			+ $" | chasing {Object.FindObjectsOfType<AI>().Count(a => a.followPlayer)} | kills {m.Killed.text} | health {m.Health.value}"
			+ $" | panels {string.Concat(m.LevelPanels.Select(On))} | revive {On(m.RevivePanel)} | player {On(m.Player)} in car {player.parent == m.Car.transform}"
			+ $" height {player.localPosition.Y} walking {m.Player.GetComponent<FPSRigidBodyWalker>().enabled} | cash {m.TotalCash.text}"
			+ $" saved {PlayerPrefs.GetInt("TotalCash")} | level {PlayerPrefs.GetInt("SelectedLevel")} | timeScale {Time.timeScale} | ads {AdsManager.instance.shown}";
	}

	public static void Main(string[] args) {
		// With no arguments the waves are a single 3; the loop ends when a line loads another
		// scene or stdin closes.
		Load(args.Length > 0 ? args.Select(int.Parse).ToArray() : new[] { 3 });
		string line;
		while (SceneManager.GetActiveScene().buildIndex == 1 && (line = System.Console.ReadLine()) != null) {
			Do(line);
			System.Console.WriteLine(Screen());
		}
	}
}
