using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene for the buttons of either scene; it lives on the managers' object, kept across scenes.
/// </summary>
public class Loading : MonoBehaviour
{
    public static Loading loading;

    private void Awake()
    {
        if (loading == null)
        {
            loading = this;
        }
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
