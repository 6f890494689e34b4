/*
 * On the splash screen, sends first-time players to language selection and everyone else to the
 * loading scene.
 */
using UnityEngine;

public class Splashscreen : MonoBehaviour {
    public void ChangeScene()
    {
        if (StaticData.isFirstTime)
        {
            Application.LoadLevel("Language Selection");
        }
        else
            Application.LoadLevel("Loading");
    }
}
