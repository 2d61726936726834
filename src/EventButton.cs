/*
 * Returns to the "Main Menu" scene when BackMainMenu is called or, on Android, when the Escape
 * (back) key is pressed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public class EventButton : MonoBehaviour {

    public Camera MainCamera;
    void Start()
    {
        StartCoroutine(Wait());
    }

    void Update()
    {
      if (Application.platform == RuntimePlatform.Android && 
      Input.GetKeyDown(KeyCode.Escape))
      {
          BackMainMenu();
      }
    }
    IEnumerator Wait()
    {
        // Only waits 0.1 seconds; nothing follows the wait.
        yield return new WaitForSeconds(.1f);
    }

	public void BackMainMenu () {

        print("Interstitial is not ready yet");
        SceneManager.LoadScene("Main Menu");
    }
}
