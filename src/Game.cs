/*
 * Runs the game scene as a state machine: one GameState value decides Time.timeScale and which GUI
 * panel is shown. Other scripts can change that value through Instance. Each frame, Update applies
 * the time scale for the current state, sends the Escape key to the matching pause or close
 * action, then calls ShowGUI. Button handlers move between Game, Map, Bag, Building and Pause.
 * Lose shows a rewarded ad, and its callback puts back the Lose state and the music.
 */
using UnityEngine;
using UnityEngine.UI;
using Survival;
using UnityEngine.Advertisements;

public class Game : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other components can reach it from their own Start. If several instances
	/// wake, the last one to wake is kept.
	/// </summary>
	public static Game Instance;
	
	public enum GameState
	{
		None,
		Action,
		Game,
		Pause,
		Lose,
		Map,
		Bag,
		Building
	}
	/// <summary>
	/// Awake sets this to None, which stops time and hides every panel until some script picks
	/// another state.
	/// </summary>
	public GameState state;
	
	public GameObject gameGUI;
	public GameObject pauseGUI;
	public GameObject loseGUI;
	public GameObject actionGUI;
	public GameObject mapGUI;
	public GameObject bagGUI;
	public GameObject buildingGUI;

	public Image attackButtonSprite;
	public Image weaponButtonSprite;
	public Image healthBar;
	public Image redRect;
	public Image satietyBar;
	public UITween healthBarTweener;
	public GameObject healthBarHighlight;
	public UITween satietyBarTweener;
	public Image torchButtonFilling;
	public Text crystalCount;
	
	public GameObject enemyBar;
	public Image enemyBarProgress;
	public Text enemyBarLabel;
	
	public GameObject treeBar;
	public Image treeBarProgress;
	public Text treeBarLabel;
	
	public GameObject stoneBar;
	public Image stoneBarProgress;
	
	public EasyJoystick joystick;
	
	public Button attackButton;
	public Button jumpButton;
	public Button healthButton;
	public Button satietyButton;
	public Button mapButton;
	public Button bagButton;
	public Button torchButton;
	public Button buildingOKButton;
	public Button buildingCancelButton;

    public Survival.BagUI bag;
	
	/// <summary>
	/// Applied every frame while in Lose. At the default of 1, the world keeps running behind the
	/// lose screen.
	/// </summary>
	public float winAndLoseTimeScale = 1f;

	void Awake()
	{
		Instance = this;
		state = GameState.None;
	}

	void Start()
	{
		MusicPlayer.Instance.MinVolume();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Update ()
	{
		switch (state) {
		case GameState.None:
			// The small thresholds mean timeScale is written only when it is not already at its
			// target, so each state sets it once rather than every frame.
			if (Time.timeScale > 0.00001f) {
				Time.timeScale = 0f;
			}
			break;
		case GameState.Action:
			if (Time.timeScale < 0.99999f) {
				Time.timeScale = 1f;
			}
			break;
		case GameState.Game:
			if (Time.timeScale < 0.99999f) {
				Time.timeScale = 1f;
			}
			
			if (Input.GetKeyDown(KeyCode.Escape)) {
				Pause();
			}
			break;
		case GameState.Pause:
			if (Time.timeScale > 0.00001f) {
				Time.timeScale = 0f;
			}

			if (Input.GetKeyDown(KeyCode.Escape)) {
				Play();
			}
			break;
		case GameState.Lose:
			Time.timeScale = winAndLoseTimeScale;
			
			if (Input.GetKeyDown(KeyCode.Escape)) {
				LoadMenu();
			}
			break;
		case GameState.Map:
			if (Time.timeScale > 0.00001f) {
				Time.timeScale = 0f;
			}
			
			if (Input.GetKeyDown(KeyCode.Escape)) {
				OnCloseMapButton();
			}
			break;
		case GameState.Bag:
			if (Time.timeScale > 0.00001f) {
				Time.timeScale = 0f;
			}
			
			if (Input.GetKeyDown(KeyCode.Escape)) {
				OnCloseBagButton();
			}
			break;
		case GameState.Building:
			if (Time.timeScale > 0.00001f) {
				Time.timeScale = 0f;
			}
			
			if (Input.GetKeyDown(KeyCode.Escape)) {
				OnCloseBagButton();
			}
			break;
		}
		ShowGUI();
	}
	
	void FixedUpdate()
	{
		switch (state) {
		case GameState.Game:
			break;
		}
	}

	private void ShowGUI()
	{
		ShowSomeGUI(GameState.Game, gameGUI);
		ShowSomeGUI(GameState.Pause, pauseGUI);
		ShowSomeGUI(GameState.Lose, loseGUI);
		ShowSomeGUI(GameState.Action, actionGUI);
		ShowSomeGUI(GameState.Map, mapGUI);
		ShowSomeGUI(GameState.Bag, bagGUI);
		ShowSomeGUI(GameState.Building, buildingGUI);
	}
	
	/// <summary>
	/// Calls SetActive only when the panel's state differs from what it should be. No panel belongs
	/// to None, so in None every panel ends up hidden.
	/// </summary>
	private void ShowSomeGUI(GameState _state, GameObject _gui)
	{
		if (state == _state && !_gui.activeSelf) {
			_gui.SetActive(true);
		} else if (state != _state && _gui.activeSelf) {
			_gui.SetActive(false);
		}
	}
	
	public void Lose()
	{
		// Only the first call switches to Lose and asks for an ad, so repeated calls do nothing.
		if (state != GameState.Lose) {
			state = GameState.Lose;

			ShowAd(LoseCallbackhanler);
		}
	}
	
	public void Play()
	{
		UISounds.PlayClick();
		state = GameState.Game;
	}
	
	public void Pause()
	{
		UISounds.PlayClick();
		state = GameState.Pause;

		// About half of all pauses try to show the "video" ad. No result callback is attached, so
		// the state stays Pause whatever the ad reports.
		if (Random.Range(0f, 1f) > 0.5f) {
			ShowAdOnPause();
		}
	}
	
	public void Restart()
	{
		UISounds.PlayClick();
		Application.LoadLevel("Loading");
	}
	
	public void LoadMenu()
	{
		UISounds.PlayClick();
		Application.LoadLevel("MainMenu");
	}

	public void OnOpenBagButton()
	{
		if (state == GameState.Game) {
			state = GameState.Bag;
			UISounds.PlaySound("inventory");
		}
	}

	public void OnCloseBagButton()
	{
		// Cancels any craft and hides its bar before going back to Game, so no craft stays running
		// after the bag closes.
		if (bag.isCrafting) {
			bag.isCrafting = false;
		}
		bag.craftBar.SetActive(false);
		state = GameState.Game;
		UISounds.PlaySound("inventory");
	}

	public void OnShowMapButton()
	{
		if (state == GameState.Game) {
			state = GameState.Map;
			UISounds.PlaySound("paper");
		}
	}
	
	public void OnCloseMapButton()
	{
		state = GameState.Game;
		UISounds.PlaySound("paper");
	}

	public void OnStartBuildingButton()
	{
		if (bag.isCrafting) {
			bag.isCrafting = false;
		}
		bag.craftBar.SetActive(false);
		state = GameState.Building;
		UISounds.PlayClick();
	}

	public void OnStopBuildingButton()
	{
		state = GameState.Game;
		UISounds.PlayClick();
	}

	public void ShowAd(System.Action<ShowResult> callbackF)
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = callbackF;
		// If the "rewardedVideo" placement is not ready, Show is skipped, so callbackF is never
		// reached from here and the state set by the caller stays as it is.
		if (Advertisement.IsReady ("rewardedVideo")) {
			Advertisement.Show ("rewardedVideo", options);
		}
	}

	public void ShowAdOnPause()
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = null;
		if (Advertisement.IsReady ("video")) {
			Advertisement.Show ("video", options);
		}
	}

	private void LoseCallbackhanler(ShowResult result) {
		switch (result)
		{
		case ShowResult.Finished:
			// None lasts only a moment here. Whatever the result, the method ends by setting Lose
			// again and playing the music at full volume, which undoes the MinVolume call from
			// Start.
			Instance.state = GameState.None;
			MusicPlayer.Instance.Pause();
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}
		Instance.state = GameState.Lose;
		MusicPlayer.Instance.Play();
		MusicPlayer.Instance.MaxVolume();
	}
}
