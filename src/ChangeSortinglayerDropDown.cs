/*
 * Helpers for a background-colour dropdown. Change waits for a child Canvas to appear and resets
 * its sorting and size. ChangeColor saves the chosen option as a background index and applies its
 * sprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ChangeSortinglayerDropDown : MonoBehaviour {

    public Image color;
    Canvas canvas;
    public void Change()
    {
        StartCoroutine(WaitChange());
    }
    /// <summary>
    /// Polls every 0.02 s until a Canvas exists among the children, then turns off overrideSorting
    /// and sets its height to 258.56.
    /// </summary>
    IEnumerator WaitChange(){
        while ((canvas = gameObject.GetComponentInChildren<Canvas>()) == null)
        {
            yield return new WaitForSeconds(0.02f);
        }
        canvas.overrideSorting = false;
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 258.56f);
    }

    public void ChangeColor()
    {
        if(MngHome.mng.home == null)
        {            
            MngHome.mng.home = FindObjectOfType<Home>();
        }
        // Option 0 maps to -1 and is saved as such. A negative index changes only the preview
        // sprite and leaves the backgrounds as they are, while option n gives every bgImage the
        // sprite bgColor[n-1].
        MngHome.colorBg=MngHome.mng.home.dropdown.value - 1;

        PlayerPrefs.SetInt("ColorBg", MngHome.colorBg);

        color.sprite = MngHome.mng.home.dropdown.options[MngHome.mng.home.dropdown.value].image;
        if (MngHome.colorBg >= 0)
        {
            for (int i = 0; i < MngHome.mng.home.bgImage.Length; i++)
            {
                MngHome.mng.home.bgImage[i].sprite = MngHome.mng.home.bgColor[MngHome.colorBg];
            }
        }

    }
}
