/*
 * The loading scene: it starts an async load of Target, which callers set before loading
 * LoadingScene, and cycles the label through one to three dots, changing once per second until the
 * scene changes.
 */
using UnityEngine;
using System.Collections;

public class SwitchScreenScript : MonoBehaviour
{
	public static string Target = "MainMenu";
	public TextMesh loading;

	void Start ()
	{
		Constants.Current_Scene = Constants.Android_Scene.LOADING;
		Application.LoadLevelAsync(Target);
		StartCoroutine(LoadingAnim());
	}
	
	IEnumerator LoadingAnim()
	{
		while (true)
		{
			loading.text = "Loading.";
			yield return new WaitForSeconds(1f);
			loading.text = "Loading..";
			yield return new WaitForSeconds(1f);
			loading.text = "Loading...";
			yield return new WaitForSeconds(1f);
		}
	}
}
