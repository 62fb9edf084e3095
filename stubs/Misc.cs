// Stand-ins for small plug-ins: LightRays2D (a shader effect: only its two colours), NativeShare (the phone's
// share sheet: prints what it shares), ScrollSnapRect (the paging scroll view: child is its active children in
// order) and WebView (the in-app browser: hands the address to Application.OpenURL).
using System;
using System.Linq;
using UnityEngine;

public class LightRays2D : MonoBehaviour
{
    public Color color1, color2;
}

public class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject) =>
        Console.WriteLine("share: " + body + " | " + filePath + " | " + url + " | " + subject);
}

public class ScrollSnapRect : MonoBehaviour
{
    public int _currentPage;
    public Transform[] child = new Transform[0];

    void Update()
    {
        child = transform.children.Where(c => c.gameObject.activeSelf).ToArray();
    }

    public void LerpToPage(int aPageIndex)
    {
        _currentPage = aPageIndex;
    }
}

public class WebView : MonoBehaviour
{
    public void LoadUrl(string url) => Application.OpenURL(url);
}
