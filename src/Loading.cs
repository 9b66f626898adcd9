/*
 * Starts loading the Game scene asynchronously, after setting timeScale back to 1, and shows the
 * load progress in loadingBar every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Loading : MonoBehaviour
{
	AsyncOperation asyncOp;

	public Image loadingBar;

	void Start ()
	{
        Time.timeScale = 1f;
		StartCoroutine (LoadGame ());
	}

	void Update () {
		if (asyncOp != null) {
			loadingBar.fillAmount = Mathf.Clamp01(asyncOp.progress);
		}
	}

	IEnumerator LoadGame ()
	{
		asyncOp = Application.LoadLevelAsync("Game");
        asyncOp.allowSceneActivation = true;
		yield return asyncOp;
	}
}
