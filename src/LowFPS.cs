/*
 * Caps the frame rate by busy-waiting in Update until 1/targetFPS seconds after the frame began,
 * never below 5 FPS; survives scene loads.
 */
using UnityEngine;

public class LowFPS : MonoBehaviour
{
    [SerializeField]
    private float targetFPS = 20;

    void Awake()
    {
        GameObject.DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        float startTime = Time.unscaledTime;
        if (targetFPS < 5)
        {
            targetFPS = 5;
        }

        while (Time.realtimeSinceStartup - startTime < (1 / targetFPS))
        {
        }
    }
}
