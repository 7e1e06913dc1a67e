/*
 * Runs the main menu: it seeds first-run defaults, shows one screen at a time, displays the
 * balance and forwards button presses to scene loads, ads and purchases.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{

    public static Menu instance;
    public Text balanceText;
    public GameObject[] screens;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // GetInt returns 0 for a missing key, so this block runs only on the first launch and
        // marks itself done before saving. The starting 500 goes into PlayerDataStore's static
        // field, and the world name is set to "Earth".
        if (PlayerPrefs.GetInt("firstTime") == 0)
        {
            PlayerDataStore.money = 500;
            PlayerPrefs.SetInt("firstTime", 1);
            PlayerPrefs.SetInt("minimumBalanceRequired", 0);
            PlayerPrefs.SetInt("maximumBet", 5000);
            PlayerPrefs.SetString("Earth", "Earth");
            PlayerPrefs.Save();
        }

        OpenScreen(0);
        // Format "n0" groups thousands and drops decimals, so 12345 shows as 12,345 in an English
        // culture.
        balanceText.text = PlayerDataStore.money.ToString("n0");
    }

    void OpenScreen(int id)
    {
        // Only the screen at index id stays active; an id outside the array hides every screen.
        for (int i = 0; i < screens.Length; i++)
        {
            if (i == id)
                screens[i].SetActive(true);
            else
                screens[i].SetActive(false);
        }
    }

    #region Button Presses

    public void changeWorldButton()
    {
        SceneManager.LoadScene("WorldSelect");
    }

    public void PlayBtn()
    {
        SceneManager.LoadScene("Game");
    }

    public void RateBtn()
    {
        // Opens the store listing for this app's own package identifier.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }

    public void ShopBtn()
    {
        OpenScreen(1);
    }

    public void MainMenuBtn()
    {
        OpenScreen(0);
    }

    public void ShowVideoAd()
    {
        UnityAds.instance.ShowAd("rewardedVideo");
    }

    public void ExitBtn()
    {
        Application.Quit();
    }

    public void BuyConsumable(int id)
    {
        Purchaser.instance.BuyConsumable(id);
    }

    #endregion

    public void UpdateBalance()
    {
        balanceText.text = PlayerDataStore.money.ToString("n0");
    }
}
