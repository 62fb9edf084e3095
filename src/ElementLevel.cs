using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A level button on the level pages; levels above the unlocked one are locked.
/// </summary>
public class ElementLevel : MonoBehaviour
{
    public int index;
    public Text number;
    public GameObject lockLevel;

    private void OnEnable()
    {
        number.text = index.ToString();
        lockLevel.SetActive(IsLocked());
    }

    bool IsLocked()
    {
        if (MngHome.mng.login.type == TypeLogin.none)
        {
            return index > PlayerPrefs.GetInt("LevelUnlock", 1);
        }
        return index > MngHome.mng.clan.infoUser.levelUnlock;
    }

    public void Play()
    {
        if (!IsLocked())
        {
            MngHome.mng.sound.PlaySoundOneShot((int)SoundHome.SOUNDHOME.BUTTON);
            MngLevel.indexLevel = index;
            Loading.loading.LoadScene("Gameplay");
        }
    }
}
