using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the loading screen while a scene loads.
/// </summary>
public class Loading : MonoBehaviour
{
    public static Loading loading;
    public GameObject screen;

    private void Awake()
    {
        if (loading == null)
        {
            loading = this;
        }
    }

    public void LoadScene(string sceneName)
    {
        screen.SetActive(true);
        SceneManager.LoadScene(sceneName);
    }

    private void OnEnable()
    {
        screen.SetActive(false);
    }
}
