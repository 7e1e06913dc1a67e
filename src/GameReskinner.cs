/*
 * Recolors the game screen's bumpers, balance panel and back-button bezel, swaps the background
 * and chip sprites, and fills GameManager's chip sprite slots to match the world name saved under
 * the "Earth" preference. Start loads every sprite set and prefab from Resources, reads the world
 * name once, then applies the skin. Each GameManager.OnReset applies it again from that cached
 * name. SetSkin maps the name to an index from 0 to 3, which picks the background, the world's
 * colors and chip set, and the card back that GetCardBackSprite returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameReskinner : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it as it is.
    /// </summary>
    public static GameReskinner instance;

    [Header("UI References")]
    public Image backgroundImage;
    public Image leftBumper, rightbumper;
    public Image balanceBezel, balanceBackgroundImage;
    public Image backButtonBezel;
    public Image[] chipImages;

    [Header("World Colors")]
    public Color vegaColor, tarazedColor, antaresColor, polarisColor;
    public Color vegaBalanceBackgroundColor, tarazedBalanceBackgroundColor, antaresBalanceBackgroundColor, polarisBalanceBackgroundColor;

    [Header("Loaded Resources")]
    public Sprite[] backgrounds;
    public Sprite[] vegaChips, tarazedChips, antaresChips, polarisChips;
    public Sprite[] cardBacks;

    /// <summary>
    /// Returns the card back for the current world index, which stays at its default 0 until a
    /// world name is recognized. It only works after Start has filled cardBacks.
    /// </summary>
    public Sprite GetCardBackSprite()
    {
        return cardBacks[index];
    }

    public GameObject vegaAnimationPrefab, tarazedAnimationPrefab, antaresAnimationPrefab, polarisAnimationPrefab;

    /// <summary>
    /// World slot chosen by SetSkin: 0 Vega, 1 Tarazed, 2 Antares, 3 Polaris.
    /// </summary>
    public int index;

    #region Event
    private void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps a disabled or destroyed
        // reskinner off the static OnReset list.
        GameManager.OnReset += OnResetHandler;
    }

    private void OnDisable()
    {
        GameManager.OnReset -= OnResetHandler;
    }

    #endregion

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    void Start()
    {
        //Load resources
        backgrounds = Resources.LoadAll<Sprite>("Backgrounds");
        vegaChips = Resources.LoadAll<Sprite>("Chips/Vega");
        tarazedChips = Resources.LoadAll<Sprite>("Chips/Tarazed");
        antaresChips = Resources.LoadAll<Sprite>("Chips/Antares");
        polarisChips = Resources.LoadAll<Sprite>("Chips/Polaris");
        cardBacks = Resources.LoadAll<Sprite>("CardBacks");
        vegaAnimationPrefab = Resources.Load<GameObject>("VegaParts");
        tarazedAnimationPrefab = Resources.Load<GameObject>("TarazedParts");
        antaresAnimationPrefab = Resources.Load<GameObject>("AntaresParts");
        polarisAnimationPrefab = Resources.Load<GameObject>("PolarisParts");

        // The world name is read only here, and OnResetHandler reuses it, so a name saved later is
        // not seen until Start runs again.
        worldName = PlayerPrefs.GetString("Earth");

        // The wait time is only passed on to DelayedSetCardBacks: 9 seconds for the first skin, 1
        // second after a reset.
        SetSkin(9f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnResetHandler()
    {
        SetSkin(1f);
    }

    string worldName;

    private void SetSkin(float waitTime)
    {
        // Unknown names fall to the default case and change nothing. For example, the value
        // "Earth" that Menu writes on first launch leaves the colors untouched and index at 0.
        switch (worldName)
        {
            case "Vega":
                index = 0; 
                VegaSkin(waitTime);
                break;
            case "Tarazed":
                index = 1;
                TarazedSkin(waitTime);
                break;
            case "Antares":
                index = 2;
                AntaresSkin(waitTime);
                break;
            case "Polaris":
                index = 3;
                PolarisSkin(waitTime);
                break;
            default:
                break;
        }
    }

    private void VegaSkin(float waitTime)
    {
        leftBumper.color = vegaColor;
        rightbumper.color = vegaColor;
        balanceBezel.color = vegaColor;
        balanceBackgroundImage.color = vegaBalanceBackgroundColor;
        // Backgrounds are picked by position, so the Backgrounds folder must hold at least four
        // sprites in Vega, Tarazed, Antares, Polaris order.
        backgroundImage.sprite = backgrounds[0];
        backButtonBezel.color = vegaColor;

        // Every loaded chip sprite goes to the chipImages slot with the same index, so chipImages
        // needs at least as many entries as there are chip sprites.
        for (int i = 0; i < vegaChips.Length; i++)
        {
            chipImages[i].sprite = vegaChips[i];
        }

        // GameManager's chip sprites skip the first two chips and shift down by two: with 8 chips,
        // chips 2 to 7 fill slots 0 to 5.
        for (int i = 2; i < vegaChips.Length; i++)
        {
            GameManager.instance.chipsSprites[i-2] = vegaChips[i];
        }

        StartCoroutine(DelayedSetCardBacks(waitTime));
    }

    private void TarazedSkin(float waitTime)
    {
        leftBumper.color = tarazedColor;
        rightbumper.color = tarazedColor;
        balanceBezel.color = tarazedColor;
        balanceBackgroundImage.color = tarazedBalanceBackgroundColor;
        backgroundImage.sprite = backgrounds[1];
        backButtonBezel.color = tarazedColor;

        for (int i = 0; i < tarazedChips.Length; i++)
        {
            chipImages[i].sprite = tarazedChips[i];
        }

        for (int i = 2; i < vegaChips.Length; i++)
        {
            GameManager.instance.chipsSprites[i - 2] = tarazedChips[i];
        }

        StartCoroutine(DelayedSetCardBacks(waitTime));
    }

    private void AntaresSkin(float waitTime)
    {
        leftBumper.color = antaresColor;
        rightbumper.color = antaresColor;
        balanceBezel.color = antaresColor;
        balanceBackgroundImage.color = antaresBalanceBackgroundColor;
        backgroundImage.sprite = backgrounds[2];
        backButtonBezel.color = antaresColor;

        for (int i = 0; i < antaresChips.Length; i++)
        {
            chipImages[i].sprite = antaresChips[i];
        }

        for (int i = 2; i < vegaChips.Length; i++)
        {
            GameManager.instance.chipsSprites[i - 2] = antaresChips[i];
        }

        StartCoroutine(DelayedSetCardBacks(waitTime));
    }

    private void PolarisSkin(float waitTime)
    {
        leftBumper.color = polarisColor;
        rightbumper.color = polarisColor;
        balanceBezel.color = polarisColor;
        balanceBackgroundImage.color = polarisBalanceBackgroundColor;
        backgroundImage.sprite = backgrounds[3];
        backButtonBezel.color = polarisColor;

        for (int i = 0; i < polarisChips.Length; i++)
        {
            chipImages[i].sprite = polarisChips[i];
        }

        for (int i = 2; i < vegaChips.Length; i++)
        {
            GameManager.instance.chipsSprites[i - 2] = polarisChips[i];
        }

        StartCoroutine(DelayedSetCardBacks(waitTime));
    }

    IEnumerator DelayedSetCardBacks(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

    }
}
