using UnityEngine;

/// <summary>
/// Keeps one music object alive across scene loads; later copies that arrive with a reloaded scene
/// destroy themselves.
/// </summary>
public class Music : MonoBehaviour
{
    private static Music instance;

    /*
     * This awake function prevents the music from stopping when scenes change and it makes sure there is only 1 music instance playing at a time
    */
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if(instance != this)
            {
                Destroy(gameObject);
            }
        }
    }

    // Closes the game when Esc is pressed
    void Update()
    {
        // Because this object persists, the Escape key quits from every scene.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
