/*
 * Splash-screen timer that loads nextSceneName after sleepTime seconds (5 by default), and does
 * nothing if the name is empty.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class Logo : MonoBehaviour
{
    public string nextSceneName;
    public float sleepTime = 5;

    void Start()
    {
        Invoke("LoadScene", sleepTime);
    }

    void LoadScene()
    {
        if (string.IsNullOrEmpty(nextSceneName))
        {
            return;
        }

        Application.LoadLevel(nextSceneName);
    }
}
