/*
 * Loads "mainscene" asynchronously at start and shows its progress in the loading bar's fill.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class SceneLoading : MonoBehaviour {
	public Image loadingBar;

	// Use this for initialization
	IEnumerator Start () 
	{
		yield return LoadLevelWithProgress("mainscene");
		
	}
	IEnumerator LoadLevelWithProgress(string level)
	{
		AsyncOperation async = SceneManager.LoadSceneAsync(level);
		while (!async.isDone)
		{
			loadingBar.fillAmount = async.progress;
			// Yielding null waits one frame, so the bar updates once per frame until the load
			// finishes.
			yield return null;
		}
	}

}
