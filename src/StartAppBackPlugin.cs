/*
 * Loads a StartApp ad at start; on back-key release the SDK handles it first, and the app quits
 * only if it declines.
 */
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour
{
    void Start()
    {
        StartApp.StartAppWrapper.loadAd();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (!StartApp.StartAppWrapper.onBackPressed(gameObject.name))
            {
                exit();
            }
        }
    }

    private void exit()
    {
        Application.Quit();
    }
}
