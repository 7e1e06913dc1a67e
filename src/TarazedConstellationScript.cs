/*
 * Plays a one-time reveal of the Tarazed constellation when the saved "Earth" preference names
 * this world, and holds the GameManager status at Wait until the reveal ends. Awake sets Wait and
 * Start launches the LineRendererAnimation coroutine. Under a blackout image, that coroutine grows
 * four line renderers star by star while each newly reached star fades in, then fades in the title
 * text and shows the constellation art. Last, it centres a circle fade on the Tarazed star,
 * switches on the particle system and fades every star, line and the text out together. It then
 * hides the blackout and sets the status to Ready.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using UnityEngine;

public class TarazedConstellationScript : MonoBehaviour{

    /// <summary>
    /// The star that three lines converge on. It fades in last and is the point the closing circle
    /// fade is moved to.
    /// </summary>
    public Image tarazedStar;
    /// <summary>
    /// star9 is shown at full colour at once; the others fade in in the order 8, 5, then 6 with 2,
    /// then 1, then 7 with 3, then 4.
    /// </summary>
    public Image star1;
    public Image star2;
    public Image star3;
    public Image star4;
    public Image star5;
    public Image star6;
    public Image star7;
    public Image star8;
    public Image star9;
    /// <summary>
    /// Main path through star9, star8, star5 and star6, then a fifth vertex running from star6 to
    /// star7.
    /// </summary>
    public LineRenderer lineRenderer;
    /// <summary>
    /// A single segment from star6 to tarazedStar.
    /// </summary>
    public LineRenderer lineRenderer2;
    /// <summary>
    /// Path through star5, star2, star1, star3, star4 and tarazedStar, six vertices in all.
    /// </summary>
    public LineRenderer lineRenderer3;
    /// <summary>
    /// A single segment from star5 to tarazedStar.
    /// </summary>
    public LineRenderer lineRenderer4;
    /// <summary>
    /// Enabled for the whole reveal, and carries the circle fade component driven at the end.
    /// </summary>
    public Image blackoutImage;
    public Text tarazedText;
    public ParticleSystem starParticleSystem;
    /// <summary>
    /// Supplies the RGB for every star, line and the text; each fade keeps this RGB and replaces
    /// only the alpha.
    /// </summary>
    public Color constellationColor;
    public GameObject constellationArt;

    /// <summary>
    /// Compared with the "Earth" PlayerPrefs string; the reveal plays only when the two match.
    /// </summary>
    const string WORLDNAME = "Tarazed";

    bool isLerping = false;

    float lerpStep = 0;

    void Awake()
    {
        // Play stays blocked from here on in this world. Only the end of LineRendererAnimation sets
        // Ready, so the Wait status is held only when Start plays the animation.
        if (PlayerPrefs.GetString("Earth") == WORLDNAME)
        {
            GameManager.instance.status = GameManager.Status.Wait;
        }
    }

    void Start()
    {
        if(PlayerPrefs.GetString("Earth") == WORLDNAME)
        {
            PlayTarazedLineRendererAnimation();
        }
    }

    /// <summary>
    /// While isLerping is set, lerpStep rises by 0.1 per frame, and both reset once it reaches 1,
    /// after about ten frames.
    /// </summary>
    void Update()
    {
        if (isLerping)
        {
            lerpStep += 0.1f;
            Debug.Log(lerpStep);

            if(lerpStep >= 1)
            {
                lerpStep = 0;
                isLerping = false;
            }
        }

        
    }

    public void PlayTarazedLineRendererAnimation()
    {
        // Start calls this only when the saved world matches. The status goes back to Ready only
        // when the coroutine runs to its end.
        StartCoroutine(LineRendererAnimation());
    }

    IEnumerator LineRendererAnimation()
    {
        blackoutImage.enabled = true;

        // Half-second pause on the blackout before any line is drawn.
        yield return new WaitForSeconds(0.5f);

        // Each loop pass yields this long, and WaitForSeconds always waits at least one frame, so
        // slow frames stretch the whole reveal.
        float waitTime = 0.016f;
        float step = 0;
        // The base rate per pass. Later segments add 0.01 up to 0.055 to it, so each successive
        // segment draws faster.
        float stepIncrement = 0.03f;

        lineRenderer.startColor = constellationColor;
        lineRenderer.endColor = constellationColor;

        lineRenderer2.startColor = constellationColor;
        lineRenderer2.endColor = constellationColor;

        lineRenderer3.startColor = constellationColor;
        lineRenderer3.endColor = constellationColor;

        lineRenderer4.startColor = constellationColor;
        lineRenderer4.endColor = constellationColor;

        star9.color = constellationColor;

        // Each segment adds one vertex. The first loop pass sets that vertex's position before the
        // first yield, so no frame draws it unset.
        lineRenderer.positionCount++;

        lineRenderer.SetPosition(0, star9.transform.localPosition);

        lineRenderer.positionCount++;

        // With a 0.03 step the loop makes roughly 34 passes, and the last one pushes step to about
        // 1.02. Vector3.Lerp and Mathf.Lerp clamp t to 0..1, so the overshoot just holds the
        // target.
        while(step <= 1.0f)
        {
            step += stepIncrement;

            lineRenderer.SetPosition(1, Vector3.Lerp(star9.transform.localPosition, star8.transform.localPosition, step));

            star8.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));

            yield return new WaitForSeconds(waitTime);
        }

        // Pins the vertex exactly on the star, so the next segment starts from that star's own
        // position.
        lineRenderer.SetPosition(1, star8.transform.localPosition);

        lineRenderer.positionCount++;

        step = 0;

        while (step <= 1.0f)
        {
            step += stepIncrement + 0.01f;

            lineRenderer.SetPosition(2, Vector3.Lerp(star8.transform.localPosition, star5.transform.localPosition, step));

            star5.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));

            yield return new WaitForSeconds(waitTime);
        }

        lineRenderer.SetPosition(2, star5.transform.localPosition);

        // Vertex 3 of the main line and the first two vertices of lineRenderer3 are added
        // together, so two lines grow out of star5 in the same loop.
        lineRenderer.positionCount++;

        lineRenderer3.positionCount++;
        lineRenderer3.SetPosition(0, star5.transform.localPosition);
        lineRenderer3.positionCount++;

        step = 0;

        // At 0.05 per pass this segment takes about 21 passes.
        while (step <= 1.0f)
        {
            step += stepIncrement + 0.02f;

            lineRenderer.SetPosition(3, Vector3.Lerp(star5.transform.localPosition, star6.transform.localPosition, step));
            lineRenderer3.SetPosition(1, Vector3.Lerp(star5.transform.localPosition, star2.transform.localPosition, step));

            star6.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));
            star2.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));

            yield return new WaitForSeconds(waitTime);
        }

        lineRenderer.SetPosition(3, star6.transform.localPosition);

        lineRenderer3.SetPosition(1, star2.transform.localPosition);
        lineRenderer3.positionCount++;

        step = 0;

        while (step <= 1.0f)
        {
            step += stepIncrement + 0.03f;

            lineRenderer3.SetPosition(2, Vector3.Lerp(star2.transform.localPosition, star1.transform.localPosition, step));

            star1.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));

            yield return new WaitForSeconds(waitTime);
        }

        lineRenderer3.SetPosition(2, star1.transform.localPosition);

        // The main line's vertex 4 starts from star6 at index 3, so that path branches to star7
        // while lineRenderer3 carries on from star1 to star3.
        lineRenderer.positionCount++;
        lineRenderer3.positionCount++;

        step = 0;

        while (step <= 1.0f)
        {
            step += stepIncrement + 0.045f;

            lineRenderer3.SetPosition(3, Vector3.Lerp(star1.transform.localPosition, star3.transform.localPosition, step));
            lineRenderer.SetPosition(4, Vector3.Lerp(star6.transform.localPosition, star7.transform.localPosition, step));

            star7.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));
            star3.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));

            yield return new WaitForSeconds(waitTime);
        }

        lineRenderer3.SetPosition(3, star3.transform.localPosition);

        lineRenderer3.positionCount++;

        step = 0;

        while (step <= 1.0f)
        {

            step += stepIncrement + 0.05f;

            lineRenderer3.SetPosition(4, Vector3.Lerp(star3.transform.localPosition, star4.transform.localPosition, step));

            star4.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));

            yield return new WaitForSeconds(waitTime);
        }

        lineRenderer3.SetPosition(4, star4.transform.localPosition);

        // Three lines grow into tarazedStar at once: lineRenderer2 from star6, lineRenderer3 as
        // its vertex 5 from star4, and lineRenderer4 from star5.
        lineRenderer2.positionCount++;
        lineRenderer3.positionCount++;
        lineRenderer4.positionCount++;

        lineRenderer2.SetPosition(0, star6.transform.localPosition);
        lineRenderer4.SetPosition(0, star5.transform.localPosition);

        lineRenderer2.positionCount++;
        lineRenderer4.positionCount++;

        step = 0;

        while (step <= 1.0f)
        {
            step += stepIncrement + 0.055f;

            lineRenderer2.SetPosition(1, Vector3.Lerp(star6.transform.localPosition, tarazedStar.transform.localPosition, step));
            lineRenderer3.SetPosition(5, Vector3.Lerp(star4.transform.localPosition, tarazedStar.transform.localPosition, step));
            lineRenderer4.SetPosition(1, Vector3.Lerp(star5.transform.localPosition, tarazedStar.transform.localPosition, step));

            tarazedStar.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));
            yield return new WaitForSeconds(waitTime);
        }

        lineRenderer2.SetPosition(1, tarazedStar.transform.localPosition);
        lineRenderer3.SetPosition(5, tarazedStar.transform.localPosition);
        lineRenderer4.SetPosition(1, tarazedStar.transform.localPosition);

        step = 0;

        // The title text fades in at the base rate only after every line has reached tarazedStar.
        while(step <= 1.0f)
        {
            step += stepIncrement;
            tarazedText.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0, 1, step));
            yield return new WaitForSeconds(waitTime);
        }

        constellationArt.SetActive(true);

        yield return new WaitForSeconds(.5f);

        step = 0;

        var circleFade = blackoutImage.GetComponent<_2dxFX_CircleFade>();

        // Uses the world position so the circle fade centres on the star.
        blackoutImage.transform.position = tarazedStar.transform.position;

        while (step <= 1.0f)
        {
            // Half the base rate, 0.015 per pass, gives about 67 passes for the fade-out.
            step += stepIncrement / 2;

            // Offset follows -0.2 + 1.2 × (step / 2); for example, step 0.5 gives 0.1. The check
            // runs before the update, so once offset passes 0.39 (near step 0.98) it stops
            // changing, and the particle system is switched on in the passes that follow.
            if (circleFade._Offset <= 0.39f)
            {
                circleFade._Offset = Mathf.Lerp(-0.2f, 1f, step / 2);
            }
            else
            {
                starParticleSystem.gameObject.SetActive(true);
            }

            // Every star, the four lines and the text lose alpha from 1 to 0 along with the circle
            // fade.
            tarazedStar.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star1.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star2.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star3.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star4.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star5.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star6.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star7.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star8.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            star9.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));

            lineRenderer.startColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            lineRenderer2.startColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));

            lineRenderer.endColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            lineRenderer2.endColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));

            lineRenderer3.startColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            lineRenderer3.endColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));

            lineRenderer4.startColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            lineRenderer4.endColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));

            tarazedStar.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));
            tarazedText.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1, 0, step));

            yield return new WaitForSeconds(waitTime);
        }

        blackoutImage.enabled = false;

        // Releases the Wait status set in Awake, so play can resume.
        GameManager.instance.status = GameManager.Status.Ready;
    }
    
}
