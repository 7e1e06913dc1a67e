/*
 * Keeps a saved on/off switch for phone vibration and vibrates only while it is on.
 */
using UnityEngine;

public class PhoneVibrationManager : MonoBehaviour
{
    public static PhoneVibrationManager instance;

    /// <summary>
    /// Read from the saved "phoneVibrateOff" string at start.
    /// </summary>
    bool isVibrateOff;

    #region Awake
    private void OnEnable()
    {
        if (instance == null)
            instance = this;
    }
    #endregion

    #region Start
    void Start()
    {
        // Any saved text other than "True", including a key that was never saved, leaves vibration
        // on.
        isVibrateOff = PlayerPrefs.GetString("phoneVibrateOff") == "True";
    }

    #endregion

    public void TogglePhoneVibrationButton()
    {
        Debug.Log("OH HEY");

        isVibrateOff = !isVibrateOff;
        PlayerPrefs.SetString("phoneVibrateOff", isVibrateOff == true ? "True" : "False");

        // Turning vibration back on vibrates once right away.
        if (isVibrateOff == false)
            Handheld.Vibrate();
    }

    public void AttemptPhoneVibrate()
    {
        if (isVibrateOff == false)
            Handheld.Vibrate();
    }

    /// <summary>
    /// Returns the off flag itself, so true means vibration is switched off.
    /// </summary>
    public bool phoneCanVibrate()
    {
        return isVibrateOff;
    }
}
