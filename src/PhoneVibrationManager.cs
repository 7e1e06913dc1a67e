using UnityEngine;

public class PhoneVibrationManager : MonoBehaviour
{
    public static PhoneVibrationManager instance;

    /// <summary>
    /// Starts false on every launch; the saved "phoneVibrateOff" string is written but not read
    /// here.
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
        
    }

    #endregion

    public void TogglePhoneVibrationButton()
    {
        Debug.Log("OH HEY");

        isVibrateOff = !isVibrateOff;
        PlayerPrefs.SetString("phoneVibrateOff", isVibrateOff == true ? "True" : "False");

        // Vibrates once on switching on, as feedback.
        if (isVibrateOff == false)
            Handheld.Vibrate();
    }

    public void AttemptPhoneVibrate()
    {
        if (isVibrateOff == false)
            Handheld.Vibrate();
    }

    public bool phoneCanVibrate()
    {
        // Returns true when vibration is off, the opposite of what the name suggests.
        return isVibrateOff;
    }
}
