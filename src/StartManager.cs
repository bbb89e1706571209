/*
 * Loads scenes by build index: either the one after the active scene, or index 1 to start the
 * game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartManager : MonoBehaviour
{
    public void LoadNextScene()
    {
        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
        int nextSceneIndex = currentSceneIndex + 1;

        // Indices run from 0 to sceneCountInBuildSettings minus 1, so the last scene logs an error
        // instead.
        if (nextSceneIndex < SceneManager.sceneCountInBuildSettings)
        {
            SceneManager.LoadScene(nextSceneIndex);
        }
        else
        {
            Debug.LogError("No next scene found! Check your Build Settings.");
        }
    }

    public void StartGame()
    {
        int mainGameSceneIndex = 1;

        SceneManager.LoadScene(mainGameSceneIndex);
    }
}
