/*
 * Keeps a windowed game window at 16:9 by polling the screen size every frame from a coroutine
 * that survives scene loads, and leaves fullscreen alone.
 */
using UnityEngine;
using System.Collections;

public class AspectRatioManager : UMonoBehaviour
{
    private int m_LastWidth;
    private int m_LastHeight;

    public void Start()
    {
        DontDestroyOnLoad(gameObject);
        StartCoroutine(UpdateResolution());
    }

    private IEnumerator UpdateResolution()
    {
        while (true)
        {
            if (!Screen.fullScreen)
            {
                int width = Screen.width;
                int height = Screen.height;

                // A width change wins over a height change, and the truncating cast means width
                // 1366 gives height (1366 / 16) * 9 = 768.375, which is set as 768.
                if (m_LastWidth != width)
                {
                    float heightAccordingToWidth = (width / 16f) * 9;
                    Screen.SetResolution(width, (int)heightAccordingToWidth, false);
                }
                else if (m_LastHeight != height)
                {
                    float widthAccordingToHeight = (height / 9f) * 16;
                    Screen.SetResolution((int)widthAccordingToHeight, height, false);
                }

                m_LastWidth = width;
                m_LastHeight = height;
            }

            yield return null;
        }
    }
}
