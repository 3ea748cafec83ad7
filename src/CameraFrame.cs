/*
 * Draws a border of FrameTexture, FrameSize pixels thick, around the attached camera's viewport on
 * every GUI pass, as four stretched strips.
 */
using UnityEngine;

public class CameraFrame : MonoBehaviour
{
    public Texture FrameTexture;

    public float FrameSize = 5f;

    void OnGUI()
    {

        if (!FrameTexture)
        {
            // Logs again on every GUI pass until a texture is set.
            Debug.LogError("Assign a Texture in the inspector.");
            return;
        }

        float w = camera.pixelRect.width;
        float h = camera.pixelRect.height;
        float x = camera.pixelRect.x;
        float y = camera.pixelRect.y;
        // pixelRect y counts up from the screen bottom but GUI y counts down from the top: screen
        // 1080, y 100, height 500 gives y2 480.
        float y2 = Screen.height - (camera.pixelRect.height + camera.pixelRect.y);

        GUI.DrawTexture(new Rect(x, y2, w, FrameSize), FrameTexture, ScaleMode.StretchToFill, true, 0.0f);             // Top
        GUI.DrawTexture(new Rect(x, y2 + (h - FrameSize), w, FrameSize), FrameTexture, ScaleMode.StretchToFill, true, 0.0f); // Bottom
        GUI.DrawTexture(new Rect(x, y2, FrameSize, h), FrameTexture, ScaleMode.StretchToFill, true, 0.0f);             // Left
        GUI.DrawTexture(new Rect(x + (w - FrameSize), y2, FrameSize, h), FrameTexture, ScaleMode.StretchToFill, true, 0.0f); // Right

    }
}
