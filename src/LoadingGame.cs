/*
 * A window whose coroutine loads the named scene asynchronously.
 */
using System.Collections;
using UnityEngine.SceneManagement;

public class LoadingGame : UIBaseWindow
{
	public IEnumerator LoadScene(string sceneName)
	{
		yield return SceneManager.LoadSceneAsync(sceneName);
	}
}
