/*
 * Runs a survival wave loop for one scene. Start schedules a one-second timer, seats the player
 * inside the car, and starts the first wave after five seconds. Each wave raises a cumulative kill
 * target and spawns one enemy every half second until that wave's size is reached. Each enemy's
 * death is routed to EnemyKilled, which starts the next wave once the target is met. The remaining
 * methods switch LevelPanels for pause, death, failure and completion; failing also converts kills
 * into saved cash.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SurvivalModeManager : MonoBehaviour {

	[SerializeField]
		public GameObject[] LevelPanels;


	[SerializeField]
		public GameObject Player;

	[SerializeField]
		public GameObject Car;

	private bool Paused = false;
	public int Timer = 0;
	public Text TimerText;
	private bool once;



	public static SurvivalModeManager m_instance;
	public static int m_CurrentPanel = 0;
	public int TotalKilled = 0;

	public Transform[] GenerationPoints;
	public GameObject[] PrefabeToGenerate;
	public int[] WayNumbering;
	public int m_currentWayIndex;
	public int WaitBetwWays;
	public Text TotalCash, TotalTime, Killed,Killed2;

	public Slider Health;
	public FPSPlayer play;

	public GameObject RevivePanel;
	public Text WayTextPresentation;


	/// <summary>
	/// Starting at -1 means a wave of 3 spawns on the first three ticks (values 0, 1, 2), then
	/// stops on the fourth tick, when the count reaches 3, and resets to -1.
	/// </summary>
	private int NumberCreated = -1;
	int killTarget;


	void Start(){
		Application.targetFrameRate = 60;
		Time.timeScale = 1;
		if( m_instance == null )
			m_instance = this;
		InvokeRepeating("TimerTick",1,1);

			Player.transform.parent = Car.transform;



		Invoke ("SetPlayertoSpecificPosition", 1f);

		Invoke ("WayGenerations", 5f);


	}

	public void SetPlayertoSpecificPosition(){
		Player.transform.localPosition = new Vector3 (0, 3, 0);
		Player.GetComponent<FPSRigidBodyWalker> ().enabled = false;
	}

	public void WayGenerations(){

		// The target grows before SpawnTick starts, so it already includes this wave when its
		// first enemy can die.
		killTarget += WayNumbering[m_currentWayIndex];
		InvokeRepeating ("SpawnTick", 2f, 0.5f);

		WayTextPresentation.transform.parent.parent.gameObject.SetActive (true);
		WayTextPresentation.text = "Wave  :  " + (m_currentWayIndex+1).ToString ();
		Invoke("HideBanner",1f);
	}
	void SpawnTick(){
		NumberCreated++;

		if( NumberCreated==(WayNumbering[m_currentWayIndex])){
				CancelInvoke ("SpawnTick");
				NumberCreated=-1;
			m_currentWayIndex++;
			// After the last entry, the index stays on the final wave size, so later waves repeat
			// it.
			if (m_currentWayIndex > WayNumbering.Length-1) {
				m_currentWayIndex = (WayNumbering.Length-1);
			}
			return;
			}

		// The integer Random.Range excludes its maximum, so only points 0 to 5 are used and
		// GenerationPoints needs at least six entries. Only the first prefab is spawned.
		GameObject Enemy=Instantiate(PrefabeToGenerate[0],  GenerationPoints[Random.Range(0,6)].position,Quaternion.identity);
		Enemy.GetComponent<CharacterDamage>().onDie.AddListener(EnemyKilled);
		Enemy.GetComponent<AI>().standWatch=false;
		Enemy.GetComponent<AI>().followPlayer=true;
		} 
	void HideBanner(){
	
		WayTextPresentation.transform.parent.parent.gameObject.SetActive (false);
	}
void TimerTick(){
		Timer++;
		TimerText.text = Timer.ToString ();
		TotalTime.text = Timer.ToString ();
	}

	void Update(){
		
		Health.value = play.hitPoints;

		// Escape only toggles pause while already paused or while panel 5 is active, so it does
		// nothing on the revive, fail or completion screens.
		if(Input.GetKeyUp(KeyCode.Escape) && (Paused || LevelPanels [5].activeSelf))
		{
			PausedBtnFun ();
		}
		Killed.text = TotalKilled.ToString();
		Killed2.text = TotalKilled.ToString();
	}

	/// <summary>
	/// Every other index is turned off, including panels 4 and 5, which is why callers set those
	/// two again afterwards.
	/// </summary>
	public void ChangeToSpecificPanel(int Number) 
	{
		m_CurrentPanel = Number;
		for (int i = 0; i < LevelPanels.Length; i++) 
		{
			if (i == Number)
				LevelPanels [i].SetActive (true);
			else
				LevelPanels [i].SetActive (false);
		}
	}


	public void PausedBtnFun(){
		Paused = !Paused;
		if (Paused) {
			// Invoke schedules run on scaled time, so TimerTick and SpawnTick stop advancing while
			// this is zero.
			Time.timeScale = 0;
			ChangeToSpecificPanel(0);
			LevelPanels [4].SetActive (true);
			LevelPanels [5].SetActive (false);


		} else {
			Time.timeScale = 1;
			ChangeToSpecificPanel(3);
			LevelPanels [4].SetActive (false);
			LevelPanels [5].SetActive (true);

			if (AdsManager.instance) {
			}
		}

	}

	public void ShowInt(){
		if (AdsManager.instance) {
		AdsManager.instance.ShowInterstitial ();
		}
	}
	public void LevelCompletedFun(){



		// Stopping all scheduled callbacks keeps the timer and spawning from running behind the
		// result panel.
		CancelInvoke ("TimerTick");
		CancelInvoke ("WayGenerations");
		CancelInvoke ("SpawnTick");
		CancelInvoke ("HideBanner");

		ChangeToSpecificPanel(2);
		LevelPanels [4].SetActive (true);
		LevelPanels [5].SetActive (false);

		Invoke ("ShowInt", 0.5f);


		if (AdsManager.instance) {
		}

	}

	public void LevelFailedFun(){
		RevivePanel.SetActive (false);

		if (AplovinAd.instance) {
			AplovinAd.instance.fpsMainPlayer.SetActive (true);
		}

		CancelInvoke ("TimerTick");
		CancelInvoke ("WayGenerations");
		CancelInvoke ("SpawnTick");
		CancelInvoke ("HideBanner");

		ChangeToSpecificPanel(1);
		LevelPanels [4].SetActive (true);
		LevelPanels [5].SetActive (false);

		// Each kill adds 10 to the saved total, so 7 kills add 70.
		PlayerPrefs.SetInt ("TotalCash", PlayerPrefs.GetInt ("TotalCash") + ((TotalKilled) * 10));
		TotalCash.text =  PlayerPrefs.GetInt ("TotalCash").ToString();

		Invoke ("ShowInt", 0.5f);

		if (AdsManager.instance) {
		}
	}
	public void PlayerDiedFun(){
		// Time stays frozen until a button handler reloads the scene or resumes play.
		Time.timeScale=0;
		LevelPanels [5].SetActive (false);

		RevivePanel.SetActive (true);

		if (AplovinAd.instance) {
			AplovinAd.instance.fpsMainPlayer.SetActive (false);
		}
	}

	public void NextBtnFun()
	{
		// The same scene is reloaded, so only the SelectedLevel preference changes between levels.
		PlayerPrefs.SetInt ("SelectedLevel", PlayerPrefs.GetInt ("SelectedLevel") + 1);
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
		if (AdsManager.instance) {
		}
	}
	public void ReloadBtnFun()
	{
		SceneManager.LoadScene (SceneManager.GetActiveScene ().buildIndex);
		if (AdsManager.instance) {
		}
	}
	public void HomeBtnFun()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene (0);
		if (AdsManager.instance) {
		}
	}

	public void FreeCoinsAdBtnFun(){
	}

	public void EnemyKilled(){

		TotalKilled++;

		// killTarget is the running total of all wave sizes so far. For example, waves of 3 and 5 give
		// 8, so the next wave starts only when the cumulative kill count reaches exactly 8. An
		// enemy whose onDie fires twice would skip the match.
		if (TotalKilled == killTarget) {
			Invoke ("WayGenerations", 1f);
		}
	}

	public void ReviveAdBtnFun(){
	}

}
