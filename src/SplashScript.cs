/*
 * Starts an asynchronous load of the scene named FirstScene in a coroutine and waits for it to
 * finish.
 */
using UnityEngine;
using System.Collections;

public class SplashScript : MonoBehaviour {

    private void GotoNextScene()
    {
        StartCoroutine(NextScene());
    }

    private IEnumerator NextScene()
    {
        var async = Application.LoadLevelAsync("FirstScene");
        yield return async;
    }
}
