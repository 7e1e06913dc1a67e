/*
 * Fades a world-select card's title, detail and optional coin images by how far the shared
 * scrollbar sits from this card's snap position.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class WorldSelectItem : MonoBehaviour
{
    public string worldName;
    public int minimumBalanceRequired;
    public int maximumBet;
    public int maxChipIndex;

    public Scrollbar scrollBar;
    public Image titleBoxImage, detailBoxImage, coinImage, coinImage2, worldGlow;
    public Text titleText, detailText;
    public Animator worldSelectScrollViewAnimationController;

    public float alphaOffsetValue;

    float snapValue;
    public float SnapValue
    {
        get { return snapValue; }
        set { snapValue = value; }
    }

    float zeroValue, oneValue;

    void Start()
    {
        zeroValue = snapValue;
        oneValue = zeroValue + .1f;
    }

    void Update()
    {
        // alpha = (0.11 - min(|value - snap|, alphaOffsetValue)) * 9.0909. At the snap point this
        // is about 1. At 0.11 away it is 0, if alphaOffsetValue is at least 0.11; a smaller
        // alphaOffsetValue keeps the card partly visible.
        float diff = Mathf.Abs(scrollBar.value - snapValue);
        float alphaValue = Mathf.Clamp(diff, 0f, alphaOffsetValue);
        float offsetValue = (.11f - alphaValue);
        float offsetAmount = offsetValue * 9.09090909f;

        titleBoxImage.color = new Color(1f, 1f, 1f, offsetAmount);
        titleText.color = new Color(1f, 1f, 1f, offsetAmount);
        detailBoxImage.color = new Color(1f, 1f, 1f, offsetAmount);
        detailText.color = new Color(1f, 1f, 1f, offsetAmount);

        // The coin images may be left unassigned, so each is null-checked.
        if (coinImage != null)
        {
            coinImage.color = new Color(1f, 1f, 1f, offsetAmount);
        }

        if (coinImage2 != null)
        {
            coinImage2.color = new Color(1f, 1f, 1f, offsetAmount);
        }
    }


}
