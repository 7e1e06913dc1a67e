/*
 * Fills a popup's name and amount texts, then fires the "isOpening" animator trigger. OpenPopUp
 * fires only the trigger and keeps whatever text is already shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayBucksObjectiveCompletionUIController : MonoBehaviour
{
    [SerializeField] Text entryBoxNameText;
    [SerializeField] Text playBucksAmountText;
    [SerializeField] Text playBucksExpandableBluePillText;

    [SerializeField] Animator animator;

    public void SetUpUI(string objectiveName, int playBucksAmount)
    {
        Debug.Log("PLAYBUCKSAMOUNT: " + playBucksAmount);
        entryBoxNameText.text = objectiveName;
        // Both amount texts get a plus sign, e.g. 50 becomes "+50".
        playBucksAmountText.text = "+" + playBucksAmount;
        playBucksExpandableBluePillText.text = "+" + playBucksAmount;
        animator.SetTrigger("isOpening");
    }

    public void OpenPopUp()
    {
        animator.SetTrigger("isOpening");
    }
}
