/*
 * Moves a dealt card toward its target each frame, works out its blackjack value from the
 * GameObject name, and plays the reveal effects. On arrival, it asks GameManager to recalculate
 * the score for the player hand (0), the split hand (1) or the dealer (2) and refresh the display.
 * It picks the hand by comparing newPos with the end positions set through setPlayerEndPosition
 * and setComputeEndPosition. A face-down dealer card is turned later by OpenCard, which
 * recalculates the dealer score and then calls GameManager.CardOpened. Scoring reads the first
 * card of each hand from GameManager's lists.
 */
using System.Collections;
using UnityEngine;

public class Card : MonoBehaviour
{
    public Vector2 newPos;
    public float moveSpeed = 100f;
    public AudioClip cardSound;
    public Sprite backB;
    public Sprite backR;
    public Sprite original;
    public bool move;
    public int score;
    public bool isSplitHandCard;

    /// <summary>
    /// Shader effect component whose _Value1 and _Alpha are animated by LerpEffect and FlipCard.
    /// </summary>
    public _2dxFX_PixelDie effectScript;

    SpriteRenderer sRenderer;

    Vector3 playerEndPosition;
    Vector3 computerEndPosition;
    GameObject animatedParts;

    /// <summary>
    /// Resets state for reuse on each enable: movement on, not a split-hand card, and target equal
    /// to the current position.
    /// </summary>
    void OnEnable()
    {
        isSplitHandCard = false;
        move = true;
        newPos = this.transform.position;
    }

    /// <summary>
    /// SetScore reads newPos, so the target must be set before Start runs. sRenderer is cached
    /// first because SetScore may swap the sprite.
    /// </summary>
    void Start()
    {
        sRenderer = GetComponent<SpriteRenderer>();
        SetScore();

        AudioManager.instance.playCardDealAudio();
    }

    void Update()
    {
        if (move)
        {
            this.transform.position = Vector2.MoveTowards(this.transform.position, newPos, moveSpeed * Time.deltaTime);
            // Exact float equality is reached because MoveTowards returns the target itself once
            // it is within one step.
            if (transform.position.x == newPos.x)
            {
                if (this.transform.position.y == newPos.y)
                {
                    // Only y is compared with the player end position, so any card landing on that
                    // row counts as a player card; a split-hand card scores hand 1, otherwise hand
                    // 0.
                    if (newPos.y == playerEndPosition.y)
                    {
                        if (this.isSplitHandCard)
                        {
                            GameManager.instance.CalculateScores(1);
                        }
                        else
                        {
                            GameManager.instance.CalculateScores(0);
                        }
                        GameManager.instance.RefreshScores();
                        StartCoroutine(LerpEffect());
                    }
                    else
                    {
                        // On arrival, the dealer score is updated only when the card is face up; a
                        // card still showing backB or backR waits for FlipCard.
                        if (newPos.x == computerEndPosition.x)
                        {
                            if (!(sRenderer.sprite == backB || sRenderer.sprite == backR))
                            {
                                GameManager.instance.CalculateScores(2);
                                GameManager.instance.RefreshScores();
                            }
                        }
                        StartCoroutine(LerpEffect());
                    }
                    // Clearing move stops this arrival block from running again on later frames.
                    move = false;
                }
            }
        }
    }

    public void OpenCard()
    {
        StartCoroutine(FlipCard());
    }

    public void setAnimatedObject(GameObject obj)
    {
        animatedParts = obj;
    }

    /// <summary>
    /// The rank is the text after the first '-' in the name, so a name like b-7 scores 7. J, Q and
    /// K score 10, and other ranks parse as integers. A name without '-', or a rank that is neither
    /// J/Q/K nor numeric, throws here.
    /// </summary>
    public void SetScore()
    {
        string[] cards = transform.name.Split('-');
        if (cards[1] == "J" || cards[1] == "Q" || cards[1] == "K")
        {
            score = 10;
        }
        else
        {
            score = int.Parse(cards[1]);
        }
        // A card targeted at (0, 3.25) is dealt face down, with the back sprite chosen by the
        // name's first letter, b or r.
        if (newPos.x == 0 && newPos.y == 3.25f)
        {
            if (cards[1] == "J" || cards[1] == "Q" || cards[1] == "K" || cards[1] == "10")
            {
                if (GameManager.instance.computerCards[0].GetComponent<Card>().score == 1)
                {
                    GameManager.instance.computerCards[0].GetComponent<Card>().score = 11;
                }
                else
                {
                    this.score = 10;
                }
            }
            else if (this.score == 1)
            {
                this.score = 11;
            }
            else
            {
                this.score = int.Parse(cards[1]);
            }
            if (this.transform.name.StartsWith("b"))
            {
                this.sRenderer.sprite = this.backB;
            }
            else if (this.transform.name.StartsWith("r"))
            {
                this.sRenderer.sprite = this.backR;
            }
        }
        // The same ten-value and ace handling applies to cards bound for the player's first two
        // slots, in the normal hand or the first split hand; that hand's first card is read from
        // myCards.
        if (this.newPos == (Vector2)GameManager.instance.playerNonSplitHandPosition.transform.position ||
         this.newPos == (Vector2)GameManager.instance.playerNonSplitHandPosition.transform.position + new Vector2(0.45f, 0) ||
         this.newPos == (Vector2)GameManager.instance.hand1CardsPositions[0] ||
         this.newPos == (Vector2)GameManager.instance.hand1CardsPositions[1])
        {
            if (cards[1] == "J" || cards[1] == "Q" || cards[1] == "K" || cards[1] == "10")
            {
                if (GameManager.instance.myCards[0].GetComponent<Card>().score == 1)
                {
                    GameManager.instance.myCards[0].GetComponent<Card>().score = 11;
                }
                else
                {
                    this.score = 10;
                }
            }
            else if (this.score == 1)
            {
                this.score = 11;
            }
            else // number card (2~9)
            {
                this.score = int.Parse(cards[1]);
            }
        }

        // The second split hand takes its first card from myCardsSplit.
        if (this.newPos == (Vector2)GameManager.instance.hand2CardsPositions[0] ||
         this.newPos == (Vector2)GameManager.instance.hand2CardsPositions[1])
        {
            if (cards[1] == "J" || cards[1] == "Q" || cards[1] == "K" || cards[1] == "10")
            {
                if (GameManager.instance.myCardsSplit[0].GetComponent<Card>().score == 1)
                {
                    GameManager.instance.myCardsSplit[0].GetComponent<Card>().score = 11;
                }
                else
                {
                    this.score = 10;
                }
            }
            else if (this.score == 1)
            {
                this.score = 11;
            }
            else // number card (2~9)
            {
                this.score = int.Parse(cards[1]);
            }
        }

        // Any score still at 1 becomes 11 here, so every ace leaves SetScore scored as 11.
        if (this.score == 1)
        {
            this.score = 11;
        } // special case of Ace
    }

    public void setPlayerEndPosition(Vector3 pos)
    {
        playerEndPosition = pos;
    }

    public void setComputeEndPosition(Vector3 pos)
    {
        computerEndPosition = pos;
    }

    public void PerformLerpEffect()
    {
        StartCoroutine(LerpEffect());
    }

    /// <summary>
    /// step grows by 0.0075 each frame and is subtracted from _Value1 each time, so the drop builds
    /// up: after n frames _Value1 has fallen by 0.0075·n(n+1)/2. The loop runs about 134 frames,
    /// until step passes 1. Unlike FlipCard, _Value1 is not clamped here.
    /// </summary>
    IEnumerator LerpEffect()
    {
        effectScript._Alpha = 1;
        if (animatedParts != null)
        {
            animatedParts.SetActive(true);
        }
        float step = 0;
        while (step <= 1)
        {
            step += 0.0075f;
            effectScript._Value1 -= step;
            yield return null;
        }
    }

    /// <summary>
    /// Runs in two phases. In the first, _Value1 rises (clamped) until it reaches 1, and
    /// animatedParts is destroyed once _Value1 passes 0.25. In the second, the sprite switches to
    /// the face and _Value1 falls for about 20 steps, stopping once step reaches 0.15. The dealer
    /// score is recalculated between the phases, so it includes this card before CardOpened is
    /// called.
    /// </summary>
    IEnumerator FlipCard()
    {
        AudioManager.instance.playCardFlipAudio();

        // Shows the dealer score display's parent as the card starts to turn.
        GameManager.instance.computerScoreText.transform.parent.gameObject.SetActive(true);

        float step = 0;

        while (step <= 1)
        {
            step += 0.0075f;
            effectScript._Value1 = Mathf.Clamp01(effectScript._Value1 + step);
            if (effectScript._Value1 >= 0.25f)
            {
                if (animatedParts != null)
                {
                    Destroy(animatedParts);
                }
            }
            if (effectScript._Value1 == 1)
            {
                break;
            }
            yield return null;
        }

        GameManager.instance.CalculateScores(2);
        GameManager.instance.RefreshScores();

        effectScript._Alpha = 0;
        sRenderer.sprite = original;
        step = 0;
        effectScript._Alpha = 1;
        while (step <= 1)
        {
            step += 0.0075f;
            effectScript._Value1 = Mathf.Clamp01(effectScript._Value1 - step);
            if (step >= 0.15f)
            {
                break;
            }
            yield return null;
        }
        GameManager.instance.CardOpened();
        yield return null;
    }
}
