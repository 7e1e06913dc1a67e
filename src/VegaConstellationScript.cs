/*
 * Plays an intro for the Vega world when the saved "Earth" preference equals "Vega". Awake puts
 * GameManager in Wait, and Start launches the coroutine, which ends by setting Ready and showing a
 * top banner, so play is held for the whole sequence. The coroutine shows a blackout and grows two
 * line renderers from star3 outward while fading each reached star in. It then fades in the title
 * and art, and opens a circle fade centered on Vega while everything fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VegaConstellationScript : MonoBehaviour
{
    public Image vegaStar;
    public Image star1;
    public Image star2;
    public Image star3;
    public Image star4;

    public LineRenderer lineRenderer;
    public LineRenderer lineRenderer2;

    public Image blackoutImage;
    public Text vegaText;

    public ParticleSystem starParticleSystem;

    public Color constellationColor;

    public GameObject constellationArt;

    /// <summary>
    /// Compared with the "Earth" preference in both Awake and Start, so the hold and the intro
    /// happen together.
    /// </summary>
    const string WORLDNAME = "Vega";

    bool isLerping;
    float lerpStep = 0f;


    void Awake()
    {
        // Holds gameplay in Wait until the intro ends, only when Start will play it; nothing else
        // here sets it back to Ready.
        if (PlayerPrefs.GetString("Earth") == WORLDNAME)
        {
            GameManager.instance.status = GameManager.Status.Wait;
        }
    }

    void Start()
    {
        if (PlayerPrefs.GetString("Earth") == WORLDNAME)
        {
            PlayVegaLineRendererAnimation();
        }

    }

    /// <summary>
    /// While isLerping is set, lerpStep gains 0.1 per frame and resets after ten frames.
    /// </summary>
    void Update()
    {
        if (isLerping)
        {
            lerpStep += 0.1f;
            Debug.Log(lerpStep);
            if (lerpStep >= 1f)
            {
                lerpStep = 0f;
                isLerping = false;
            }
        }
    }

    public void PlayVegaLineRendererAnimation()
    {
        StartCoroutine(LineRendererAnimation());
    }

    /// <summary>
    /// Each loop step waits about 0.016 s. The first segment steps by 0.03, about 34 iterations;
    /// the second by 0.055, 19; the third by 0.08, 13; the final fade by 0.015, about 67.
    /// </summary>
    IEnumerator LineRendererAnimation()
    {
        blackoutImage.enabled = true;
        yield return new WaitForSeconds(.5f);

        float waitTime = 0.016f;
        float step = 0f;
        float stepIncrement = .03f;

        lineRenderer.startColor = constellationColor;
        lineRenderer.endColor = constellationColor;
        lineRenderer2.startColor = constellationColor;
        lineRenderer2.endColor = constellationColor;

        // Point indices 0 to 3 assume both renderers start empty; one point is added before each
        // segment is set. The first renderer ends with four points, star3, star2, star1 and Vega;
        // the second with three, star3, star4 and star1.
        lineRenderer.positionCount++;
        lineRenderer2.positionCount++;
        lineRenderer.SetPosition(0, star3.transform.localPosition);
        lineRenderer2.SetPosition(0, star3.transform.localPosition);

        lineRenderer.positionCount++;
        lineRenderer2.positionCount++;

        star3.color = constellationColor;

        step = 0f;

        // The last step overshoots 1, for example to 1.02, but Vector3.Lerp and Mathf.Lerp clamp
        // t. The SetPosition after each loop then pins the end point exactly.
        while (step <= 1f)
        {
            step += stepIncrement;
            lineRenderer.SetPosition(1, Vector3.Lerp(star3.transform.localPosition, star2.transform.localPosition, step));
            lineRenderer2.SetPosition(1, Vector3.Lerp(star3.transform.localPosition, star4.transform.localPosition, step));
            star2.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
            star4.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
            yield return new WaitForSeconds(waitTime);
        }

        lineRenderer.SetPosition(1, star2.transform.localPosition);
        lineRenderer2.SetPosition(1, star4.transform.localPosition);

        lineRenderer.positionCount++;
        lineRenderer2.positionCount++;

        step = 0f;

        while (step <= 1f)
        {
            step += stepIncrement + .025f;
            lineRenderer.SetPosition(2, Vector3.Lerp(star2.transform.localPosition, star1.transform.localPosition, step));
            lineRenderer2.SetPosition(2, Vector3.Lerp(star4.transform.localPosition, star1.transform.localPosition, step));
            star1.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
            yield return new WaitForSeconds(waitTime);
        }

        lineRenderer.SetPosition(2, star1.transform.localPosition);
        lineRenderer2.SetPosition(2, star1.transform.localPosition);

        // Only the first renderer gets the segment from star1 to Vega.
        lineRenderer.positionCount++;

        step = 0f;

        while (step <= 1f)
        {
            step += stepIncrement + .05f;
            lineRenderer.SetPosition(3, Vector3.Lerp(star1.transform.localPosition, vegaStar.transform.localPosition, step));
            vegaStar.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
            yield return new WaitForSeconds(waitTime);
        }

        lineRenderer.SetPosition(3, vegaStar.transform.localPosition);

        step = 0f;

        while (step <= 1f)
        {
            step += stepIncrement;
            vegaText.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
            yield return new WaitForSeconds(waitTime);
        }

        constellationArt.SetActive(true);

        yield return new WaitForSeconds(.5f);

        step = 0f;
        _2dxFX_CircleFade circleFade = blackoutImage.GetComponent<_2dxFX_CircleFade>();
        // Moves the blackout to Vega's world position so the circle opens on that star.
        blackoutImage.transform.position = vegaStar.transform.position;

        // The offset follows Lerp(-0.2, 1, step/2), so it passes 0.39 only when step nears 0.98.
        // In the iterations after that, the particles switch on and the offset stops changing. If
        // the component starts above 0.39, the particles appear on the first pass.
        while (step <= 1f)
        {
            step += stepIncrement / 2;
            if (circleFade._Offset <= .39f)
            {
                circleFade._Offset = Mathf.Lerp(-0.2f, 1f, step / 2);
            }
            else
            {
                starParticleSystem.gameObject.SetActive(true);
            }
            vegaStar.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
            star1.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
            star2.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
            star3.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
            star4.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
            lineRenderer.startColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
            lineRenderer2.startColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));

            lineRenderer.endColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
            lineRenderer2.endColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
            vegaText.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
            yield return new WaitForSeconds(waitTime);
        }
        // Play is released and the banner shown only after the whole sequence has run.
        blackoutImage.enabled = false;

        GameManager.instance.status = GameManager.Status.Ready;
        AppodealAdsController.instance.ShowBannerTop();
    }

}
