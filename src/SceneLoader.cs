/*
 * Static wrappers passing a scene build index or name to SceneManager.LoadScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class SceneLoader
{
    public static void LoadScene(int sceneIdx)
    {
        SceneManager.LoadScene(sceneIdx);
    }
    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
