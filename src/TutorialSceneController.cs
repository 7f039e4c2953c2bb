/*
 * Quits the application when Escape is pressed, and hides the tutorial by deactivating its own
 * object through SceneController.
 */
using UnityEngine;

public class TutorialSceneController : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void HideTutorialScene()
    {
        SceneController.SetActiveRecursively(this.gameObject, false);
    }
}
