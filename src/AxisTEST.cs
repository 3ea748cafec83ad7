/*
 * Polls a fixed set of joystick buttons and named axes every frame and writes their values to the
 * console. Start seeds two dictionaries with each tracked key, and Update overwrites every entry
 * with the current state from Unity's Input. OnGUI then walks both dictionaries and logs each
 * stored value. The two dictionaries are the only state the three callbacks share.
 */
using UnityEngine;

public class AxisTEST : MonoBehaviour
{
    /// <summary>
    /// Held state per button code, filled with false in Start and refreshed every frame in Update.
    /// </summary>
    private System.Collections.Generic.Dictionary<KeyCode, bool> m_JoystickButtons = new System.Collections.Generic.Dictionary<KeyCode, bool>();
    /// <summary>
    /// Latest reading per axis name; each name must be an axis defined in the project's Input
    /// Manager, or GetAxis raises an error.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, float> m_JoystickAxes = new System.Collections.Generic.Dictionary<string, float>();

    /// <summary>
    /// Add throws on a duplicate key, so each code and name appears only once; buttons 6 and 7 and
    /// axes 9 to 11 are not tracked.
    /// </summary>
    void Start()
    {
        // Xbox button
        m_JoystickButtons.Add(KeyCode.JoystickButton0, false);
        m_JoystickButtons.Add(KeyCode.JoystickButton1, false);
        m_JoystickButtons.Add(KeyCode.JoystickButton2, false);
        m_JoystickButtons.Add(KeyCode.JoystickButton3, false);
        m_JoystickButtons.Add(KeyCode.JoystickButton4, false);
        m_JoystickButtons.Add(KeyCode.JoystickButton5, false);
        m_JoystickButtons.Add(KeyCode.JoystickButton8, false);
        m_JoystickButtons.Add(KeyCode.JoystickButton9, false);
        // Xbox axe
        m_JoystickAxes.Add("Joystick Axis X", 0.0f);
        m_JoystickAxes.Add("Joystick Axis Y", 0.0f);
        m_JoystickAxes.Add("Joystick Axis 3", 0.0f);
        m_JoystickAxes.Add("Joystick Axis 4", 0.0f);
        m_JoystickAxes.Add("Joystick Axis 5", 0.0f);
        m_JoystickAxes.Add("Joystick Axis 6", 0.0f);
        m_JoystickAxes.Add("Joystick Axis 7", 0.0f);
        m_JoystickAxes.Add("Joystick Axis 8", 0.0f);
        m_JoystickAxes.Add("Joystick Axis 12", 0.0f);
        m_JoystickAxes.Add("Joystick Axis 13", 0.0f);
    }

    /// <summary>
    /// GetKey stays true on every frame the button is held, not just the frame it is pressed; the
    /// indexer would also add a key that Start left out.
    /// </summary>
    void Update()
    {
        // Xbox button
        m_JoystickButtons[KeyCode.JoystickButton0] = Input.GetKey(KeyCode.JoystickButton0);
        m_JoystickButtons[KeyCode.JoystickButton1] = Input.GetKey(KeyCode.JoystickButton1);
        m_JoystickButtons[KeyCode.JoystickButton2] = Input.GetKey(KeyCode.JoystickButton2);
        m_JoystickButtons[KeyCode.JoystickButton3] = Input.GetKey(KeyCode.JoystickButton3);
        m_JoystickButtons[KeyCode.JoystickButton4] = Input.GetKey(KeyCode.JoystickButton4);
        m_JoystickButtons[KeyCode.JoystickButton5] = Input.GetKey(KeyCode.JoystickButton5);
        m_JoystickButtons[KeyCode.JoystickButton8] = Input.GetKey(KeyCode.JoystickButton8);
        m_JoystickButtons[KeyCode.JoystickButton9] = Input.GetKey(KeyCode.JoystickButton9);
        // XBox axe
        m_JoystickAxes["Joystick Axis X"] = Input.GetAxis("Joystick Axis X");
        m_JoystickAxes["Joystick Axis Y"] = Input.GetAxis("Joystick Axis Y");
        m_JoystickAxes["Joystick Axis 3"] = Input.GetAxis("Joystick Axis 3");
        m_JoystickAxes["Joystick Axis 4"] = Input.GetAxis("Joystick Axis 4");
        m_JoystickAxes["Joystick Axis 5"] = Input.GetAxis("Joystick Axis 5");
        m_JoystickAxes["Joystick Axis 6"] = Input.GetAxis("Joystick Axis 6");
        m_JoystickAxes["Joystick Axis 7"] = Input.GetAxis("Joystick Axis 7");
        m_JoystickAxes["Joystick Axis 8"] = Input.GetAxis("Joystick Axis 8");
        m_JoystickAxes["Joystick Axis 12"] = Input.GetAxis("Joystick Axis 12");
        m_JoystickAxes["Joystick Axis 13"] = Input.GetAxis("Joystick Axis 13");
    }

    /// <summary>
    /// OnGUI can run more than once per frame, once per GUI event, so values may repeat in the log;
    /// only values are printed, never their keys.
    /// </summary>
    void OnGUI()
    {
        foreach (var button in m_JoystickButtons)
        {
            Debug.Log("Bouton " + button.Value);
        }
        foreach (var axe in m_JoystickAxes)
        {
            Debug.Log("Bouton " + axe.Value);
        }
    }
}
