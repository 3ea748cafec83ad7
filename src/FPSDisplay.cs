using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("Utilities/HUDFPS")]
public class FPSDisplay : MonoBehaviour
{
    public Text txt = null;

    private float accum = 0f; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private Color color = Color.white; // The color of the GUI, depending of the FPS ( R < 10 <= Y < 30 <= G )
    private string sFPS = string.Empty; // The fps formatted into a string.

    public bool updateColor = true; // Do you want the color to change if the FPS gets low
    public bool allowDrag = true; // Do you want to allow the dragging of the FPS counter
    public float frequency = 0.5f; // The update frequency of the fps
    public int nbDecimal = 1; // How many decimal do you want to display


    void Start()
    {
        // This replaces any Text assigned in the inspector.
        txt = GetComponent<Text>();

        StartCoroutine(FPS());
    }

    void Update()
    {
        // Example: a deltaTime of 0.02 at timeScale 1 adds 50, and the sum is averaged over
        // frames.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        txt.text = sFPS;
    }

    IEnumerator FPS()
    {
        while (true)
        {
            float fps = accum / frames;

            // No frame drawn yet (the first pass runs inside Start): nothing to show.
            if (frames > 0)
            {
                // Example: nbDecimal 1 gives "f1", so "59.8".
                sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));
                // Update the color
                color = (fps >= 30) ? Color.green : ((fps >= 10) ? Color.yellow : Color.red);
                if (updateColor)
                    txt.color = color;
            }

            // The reset makes each reading cover only the last frequency seconds.
            accum = 0.0F;
            frames = 0;

            yield return new WaitForSeconds(frequency);
        }
    }
}
