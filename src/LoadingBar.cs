/*
 * Shows a loading panel and loads a scene by build index in the background, driving a Slider from
 * the load progress. Each public method turns on the panel and bar and then starts the same
 * LoadALevel coroutine, which waits one second before it loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LoadingBar : MonoBehaviour {



	public GameObject LoadingPanel;

	public GameObject bar;

	AsyncOperation async;

    // Scene changin methode 
	public void changeLevel(int levelNo)
	{



		LoadingPanel.SetActive(true);
		bar.SetActive(true);


                StartCoroutine(LoadALevel(levelNo));



    }

	IEnumerator LoadALevel(int levelNo)

	{

		yield return new WaitForSeconds(1f);


		async = SceneManager.LoadSceneAsync(levelNo);

		async.allowSceneActivation = false;

		// Activation is switched off and then back on in the first pass, so the scene activates as
		// soon as loading allows. The slider follows progress each frame until isDone.
		while (!async.isDone) {

			Debug.Log (async.progress+ " async");
            bar.GetComponent<Slider>().value = async.progress;
			async.allowSceneActivation = true;



			yield return null;

		}
	}

	public void NextScence() {

		LoadingPanel.SetActive (true);

		bar.SetActive (true);

		int currentScene = SceneManager.GetActiveScene().buildIndex;

		// The next scene is the active build index plus one, so scene 4 loads scene 5.
		currentScene++;

		StartCoroutine (LoadALevel (currentScene));



	}

	public void RestartScence() {

        Adds.instance.ShowAdmobInterstitialAd();

		LoadingPanel.SetActive (true);

		bar.SetActive (true);

		int currentScene = SceneManager.GetActiveScene().buildIndex;



		StartCoroutine (LoadALevel (currentScene));

	}

	public void RestartScenceLevelFailed()
	{
		LoadingPanel.SetActive (true);

		bar.SetActive (true);

		int currentScene = SceneManager.GetActiveScene().buildIndex;



		StartCoroutine (LoadALevel (currentScene));


	}
}
