/*
 * Plays the Polaris world's intro. While the saved world is Polaris, Awake holds GameManager in
 * Wait, and Start runs one coroutine that fades in seven stars, draws two lines between them and
 * shows the title. A circle fade then clears the blackout, and GameManager is set to Ready. Each
 * stage raises a step by a fixed increment and yields between updates, so the stages run strictly
 * one after another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PolarisConstellationScript : MonoBehaviour
{
    public Image polarisStar;
    public Image star1, star2, star3, star4, star5, star6;
    public LineRenderer lineRenderer, lineRenderer2;
    public Image blackoutImage;
    public Text polarisText;

    public ParticleSystem starParticleSystem;

    public Color constellationColor;

    public GameObject constellationArt;

    const string WORLDNAME = "Polaris";

    void Awake()
    {
        // Needs GameManager.instance to be assigned before this Awake runs. The Wait set here is
        // what the final Ready in the coroutine releases.
        if (PlayerPrefs.GetString("Earth") == WORLDNAME)
            GameManager.instance.status = GameManager.Status.Wait;
    }

    void Start()
    {
        // Plays only in the Polaris world; otherwise status was never held at Wait.
        if (PlayerPrefs.GetString("Earth") == WORLDNAME)
            PlayPolarisLineRendererAnimation();
    }

    private bool isLerping;
    private float lerpStep;

    // Update is called once per frame
    void Update()
    {
        if (isLerping)
        {
            lerpStep += 0.1f;
            Debug.Log(lerpStep);
            if (lerpStep >= 1)
            {
                lerpStep = 0;
                isLerping = false;
            }
        }
    }

    public void PlayPolarisLineRendererAnimation()
    {
        StartCoroutine(LineRendererAnimation());
    }

    IEnumerator LineRendererAnimation()
    {
        lineRenderer.startColor = constellationColor;
        lineRenderer.endColor = constellationColor;
        lineRenderer2.startColor = constellationColor;
        lineRenderer2.endColor = constellationColor;

        // Each 0.016 s pause lasts at least one frame, so with the 0.05 increment a stage takes
        // about 20 updates.
        float waitTime = 0.016f;

        blackoutImage.enabled = true;

        float step = 0;
        float stepIncrement = 0.05f;

        // Mathf.Lerp clamps its factor, so the last pass, where step can go past 1, still gives an
        // alpha of exactly 1. Only alpha is animated; red, green and blue always come from
        // constellationColor.
        while (step <= 1)
        {
            step += stepIncrement;
            star1.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));
            yield return new WaitForSeconds(waitTime);
        }

        // The point indexes below assume both renderers start with no positions. The second line
        // grows to 3 points and the first to 6.
        lineRenderer.positionCount += 1;
        lineRenderer2.positionCount += 1;

        lineRenderer.SetPosition(0, star1.transform.localPosition);
        lineRenderer2.SetPosition(0, star1.transform.localPosition);

        // The next point is added before the loop, so its position slides from the previous star
        // toward the next one and the segment appears to grow.
        lineRenderer.positionCount += 1;
        lineRenderer2.positionCount += 1;

        step = 0;

        while (step <= 1)
        {
            step += stepIncrement;
            // The first line heads from star1 to star2 and the second from star1 to star3; both
            // later meet at star4.
            lineRenderer.SetPosition(1, Vector3.Lerp(star1.transform.localPosition, star2.transform.localPosition, step));
            lineRenderer2.SetPosition(1, Vector3.Lerp(star1.transform.localPosition, star3.transform.localPosition, step));
            star2.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));
            star3.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));
            yield return new WaitForSeconds(waitTime);
        }

        step = 0;
        lineRenderer.positionCount += 1;
        lineRenderer2.positionCount += 1;

        while (step <= 1)
        {
            step += stepIncrement;
            lineRenderer.SetPosition(2, Vector3.Lerp(star2.transform.localPosition, star4.transform.localPosition, step));
            lineRenderer2.SetPosition(2, Vector3.Lerp(star3.transform.localPosition, star4.transform.localPosition, step));
            star4.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));
            yield return new WaitForSeconds(waitTime);
        }

        step = 0;
        // Only the first line goes on past star4, through star5 and star6 to the Polaris star.
        lineRenderer.positionCount += 1;

        while (step <= 1)
        {
            step += stepIncrement;
            lineRenderer.SetPosition(3, Vector3.Lerp(star4.transform.localPosition, star5.transform.localPosition, step));
            star5.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));
            yield return new WaitForSeconds(waitTime);
        }

        step = 0;
        lineRenderer.positionCount += 1;

        while (step <= 1)
        {
            step += stepIncrement;
            lineRenderer.SetPosition(4, Vector3.Lerp(star5.transform.localPosition, star6.transform.localPosition, step));
            star6.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));
            yield return new WaitForSeconds(waitTime);
        }

        step = 0;
        lineRenderer.positionCount += 1;

        while (step <= 1)
        {
            step += stepIncrement;
            lineRenderer.SetPosition(5, Vector3.Lerp(star6.transform.localPosition, polarisStar.transform.localPosition, step));
            polarisStar.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));
            yield return new WaitForSeconds(waitTime);
        }

        step = 0;

        while (step <= 1)
        {
            step += stepIncrement;
            polarisText.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));
            yield return new WaitForSeconds(waitTime);
        }

        constellationArt.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        step = 0;

        // The blackout image must carry a _2dxFX_CircleFade component. It is moved to the Polaris
        // star's position before its offset is animated.
        _2dxFX_CircleFade circleFade = blackoutImage.GetComponent<_2dxFX_CircleFade>();
        blackoutImage.transform.position = polarisStar.transform.position;

        while (step <= 1)
        {
            // The slower 0.015 increment makes this last stage about 67 updates long.
            step += 0.015f;

            // The offset is raised only while it is at or below 0.39. At step 0.99 it becomes -0.2
            // + 1.2 × 0.495 = 0.394, and the next pass enables the particle system instead.
            if (circleFade._Offset <= 0.39f)
                circleFade._Offset = Mathf.Lerp(-0.2f, 1, step / 2);
            else
                starParticleSystem.gameObject.SetActive(true);

            // All stars, both lines and the title fade from alpha 1 to 0 on the same step.
            polarisStar.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star1.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star2.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star3.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star4.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star5.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star6.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            lineRenderer.startColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            lineRenderer2.startColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            lineRenderer.endColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            lineRenderer2.endColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            polarisText.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            yield return new WaitForSeconds(waitTime);
        }

        // Hiding the blackout and then setting Ready ends the hold that Awake set.
        blackoutImage.enabled = false;

        GameManager.instance.status = GameManager.Status.Ready;
    }
}
