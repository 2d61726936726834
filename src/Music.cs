/*
 * Keeps a single Music object alive across scene loads; later copies destroy themselves in Awake.
 * ToggleSound flips the stored Muted preference between 0 and 1, treating a missing value as 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Music : MonoBehaviour
{
    static Music instance = null;



    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }

    }

    public void ToggleSound()
    {
        int value = PlayerPrefs.GetInt("Muted", 0);
        if (value == 0)
        {
            PlayerPrefs.SetInt("Muted", 1);
        }
        else
        {
            PlayerPrefs.SetInt("Muted", 0);
        }
    }



}
