/*
 * Plays a one-time constellation intro when the saved "Earth" preference equals this world's name.
 * A coroutine fades in sixteen star images one after another while three line renderers grow
 * segment by segment between them. A caption and art then appear, and a circle fade opens over the
 * Antares star while every star, line and the caption fade out. The shared game manager status is
 * held at Wait for the whole run and is set back to Ready only when the coroutine finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AntaresConstellationScript : MonoBehaviour
{
	public Image antaresStar;

	public Image star1;

	public Image star2;

	public Image star3;

	public Image star4;

	public Image star5;

	public Image star6;

	public Image star7;

	public Image star8;

	public Image star9;

	public Image star10;

	public Image star12;

	public Image star13;

	public Image star14;

	public Image star15;

	public Image star16;

	public LineRenderer lineRenderer;

	public LineRenderer lineRenderer2;

	public LineRenderer lineRenderer3;

	public Image blackoutImage;

	public Text antaresText;

	public ParticleSystem starParticleSystem;

	public Color constellationColor;

	public GameObject constellationArt;

	/// <summary>
	/// Compared with the saved "Earth" string in both Awake and Start; the intro runs only on an
	/// exact match.
	/// </summary>
	private const string WORLDNAME = "Antares";

	private bool isLerping;

	private float lerpStep;

	private void Awake()
	{
		// Set in Awake so play is held before this object's Start runs, and only in the world whose
		// intro plays. Only the end of LineRendererAnimation sets Ready again.
		if (PlayerPrefs.GetString("Earth") == WORLDNAME)
		{
			GameManager.instance.status = GameManager.Status.Wait;
		}
	}

	private void Start()
	{
		if (PlayerPrefs.GetString("Earth") == WORLDNAME)
		{
			PlayAntaresLineRendererAnimation();
		}
	}

	/// <summary>
	/// While isLerping is set, lerpStep grows by 0.1 per frame and is logged, and both are cleared
	/// once it reaches 1, so a run lasts about ten frames.
	/// </summary>
	private void Update()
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

	/// <summary>
	/// Public entry point; it neither checks the saved world nor sets the Wait status, so a caller
	/// starting the sequence here must handle the status itself.
	/// </summary>
	public void PlayAntaresLineRendererAnimation()
	{
		StartCoroutine(LineRendererAnimation());
	}

	/// <summary>
	/// Each phase runs a loop that raises step from 0 past 1, yields once per pass, and applies
	/// step as a fade alpha or as the position along a segment. Phases run strictly in sequence,
	/// and each later index written to a line renderer depends on the position slots opened before
	/// it.
	/// </summary>
	private IEnumerator LineRendererAnimation()
	{
		// Lines begin in the full constellationColor including its alpha, while each star only
		// takes its RGB and an alpha ramped by step.
		lineRenderer.startColor = constellationColor;
		lineRenderer.endColor = constellationColor;
		lineRenderer2.startColor = constellationColor;
		lineRenderer2.endColor = constellationColor;
		lineRenderer3.startColor = constellationColor;
		lineRenderer3.endColor = constellationColor;
		// Zero wait means each pass resumes on a later frame rather than after a delay, so every
		// fade here is paced by frame rate.
		float waitTime = 0f;
		// The blackout stays on from here until the very end, when it is turned off just before
		// play is released.
		blackoutImage.enabled = true;
		float step = 0f;
		float stepIncrement = 0.1f;
		// With an increment of 0.1, about ten passes run, for step 0.1 through roughly 1.0.
		// Mathf.Lerp clamps t, so a float sum slightly above 1 still ends at alpha 1.
		while (step <= 1f)
		{
			step += stepIncrement;
			star1.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			yield return new WaitForSeconds(waitTime);
		}
		// Each renderer gets its first slot here. The hard-coded indices below match only if every
		// renderer starts with zero positions.
		lineRenderer.positionCount++;
		lineRenderer2.positionCount++;
		lineRenderer3.positionCount++;
		lineRenderer.SetPosition(0, star1.transform.localPosition);
		lineRenderer2.SetPosition(0, star16.transform.localPosition);
		lineRenderer3.SetPosition(0, star14.transform.localPosition);
		// SetPosition needs an index below positionCount, so a slot is opened before each loop
		// writes to it.
		lineRenderer.positionCount++;
		step = 0f;
		while (step <= 1f)
		{
			step += stepIncrement;
			// The new end point starts on star1 and slides toward star2, so the segment appears to
			// grow; its star fades in alongside it.
			lineRenderer.SetPosition(1, Vector3.Lerp(star1.transform.localPosition, star2.transform.localPosition, step));
			star2.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			yield return new WaitForSeconds(waitTime);
		}
		step = 0f;
		lineRenderer.positionCount++;
		while (step <= 1f)
		{
			step += stepIncrement;
			lineRenderer.SetPosition(2, Vector3.Lerp(star2.transform.localPosition, star3.transform.localPosition, step));
			star3.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			yield return new WaitForSeconds(waitTime);
		}
		step = 0f;
		lineRenderer.positionCount++;
		while (step <= 1f)
		{
			step += stepIncrement;
			lineRenderer.SetPosition(3, Vector3.Lerp(star3.transform.localPosition, star4.transform.localPosition, step));
			star4.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			yield return new WaitForSeconds(waitTime);
		}
		step = 0f;
		lineRenderer.positionCount++;
		while (step <= 1f)
		{
			step += stepIncrement;
			lineRenderer.SetPosition(4, Vector3.Lerp(star4.transform.localPosition, star5.transform.localPosition, step));
			star5.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			yield return new WaitForSeconds(waitTime);
		}
		step = 0f;
		lineRenderer.positionCount++;
		while (step <= 1f)
		{
			step += stepIncrement;
			lineRenderer.SetPosition(5, Vector3.Lerp(star5.transform.localPosition, star6.transform.localPosition, step));
			star6.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			yield return new WaitForSeconds(waitTime);
		}
		step = 0f;
		lineRenderer.positionCount++;
		while (step <= 1f)
		{
			step += stepIncrement;
			lineRenderer.SetPosition(6, Vector3.Lerp(star6.transform.localPosition, star7.transform.localPosition, step));
			star7.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			// star16 becomes visible now, so the second chain's start point is lit before it
			// starts growing in the next phase.
			star16.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			yield return new WaitForSeconds(waitTime);
		}
		step = 0f;
		lineRenderer.positionCount++;
		// The second chain opens its next slot in the same phase, growing from star16 toward
		// star15 while the main chain reaches star8.
		lineRenderer2.positionCount++;
		while (step <= 1f)
		{
			step += stepIncrement;
			lineRenderer.SetPosition(7, Vector3.Lerp(star7.transform.localPosition, star8.transform.localPosition, step));
			lineRenderer2.SetPosition(1, Vector3.Lerp(star16.transform.localPosition, star15.transform.localPosition, step));
			star8.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			star14.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			star15.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			yield return new WaitForSeconds(waitTime);
		}
		step = 0f;
		lineRenderer.positionCount++;
		lineRenderer2.positionCount++;
		// The third chain gets its second slot here and runs from star14 to star13. The second
		// chain also ends this phase at star13, so both meet there.
		lineRenderer3.positionCount++;
		while (step <= 1f)
		{
			step += stepIncrement;
			lineRenderer.SetPosition(8, Vector3.Lerp(star8.transform.localPosition, star9.transform.localPosition, step));
			lineRenderer2.SetPosition(2, Vector3.Lerp(star15.transform.localPosition, star13.transform.localPosition, step));
			lineRenderer3.SetPosition(1, Vector3.Lerp(star14.transform.localPosition, star13.transform.localPosition, step));
			star9.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			star13.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			yield return new WaitForSeconds(waitTime);
		}
		step = 0f;
		lineRenderer.positionCount++;
		lineRenderer2.positionCount++;
		while (step <= 1f)
		{
			step += stepIncrement;
			lineRenderer.SetPosition(9, Vector3.Lerp(star9.transform.localPosition, star10.transform.localPosition, step));
			lineRenderer2.SetPosition(3, Vector3.Lerp(star13.transform.localPosition, star12.transform.localPosition, step));
			star10.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			star12.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			yield return new WaitForSeconds(waitTime);
		}
		step = 0f;
		lineRenderer.positionCount++;
		lineRenderer2.positionCount++;
		while (step <= 1f)
		{
			step += stepIncrement;
			// The main chain and the second chain both end on antaresStar, which fades in as they
			// arrive.
			lineRenderer.SetPosition(10, Vector3.Lerp(star10.transform.localPosition, antaresStar.transform.localPosition, step));
			lineRenderer2.SetPosition(4, Vector3.Lerp(star12.transform.localPosition, antaresStar.transform.localPosition, step));
			antaresStar.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			yield return new WaitForSeconds(waitTime);
		}
		step = 0f;
		while (step <= 1f)
		{
			step += stepIncrement;
			// The caption fades in only after every line has reached its final point.
			antaresText.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(0f, 1f, step));
			yield return new WaitForSeconds(waitTime);
		}
		constellationArt.SetActive(true);
		// A fixed half-second pause follows, the only real time delay in the sequence.
		yield return new WaitForSeconds(0.5f);
		step = 0f;
		// The blackout image must carry this component. Its _Offset is driven below while the
		// blackout is centred on the Antares star.
		_2dxFX_CircleFade circleFade = blackoutImage.GetComponent<_2dxFX_CircleFade>();
		blackoutImage.transform.position = antaresStar.transform.position;
		while (step <= 1f)
		{
			// The smaller step gives about 67 passes (67 × 0.015 = 1.005), so this closing phase
			// is slower than the earlier ones.
			step += 0.015f;
			// _Offset follows Lerp(-0.2, 1, step/2), so it can reach at most 0.4. For example,
			// step 0.015 gives -0.191 and step 0.99 gives 0.394. Once it is above 0.39 it stops
			// updating, and the next pass activates the particles near the loop's end.
			if (circleFade._Offset <= 0.39f)
			{
				circleFade._Offset = Mathf.Lerp(-0.2f, 1f, step / 2f);
			}
			else
			{
				starParticleSystem.gameObject.SetActive(true);
			}
			// Every star, all three line renderers and the caption share the same alpha, falling
			// from 1 to 0, so they vanish together.
			antaresStar.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star1.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star2.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star3.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star4.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star5.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star6.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star7.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star8.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star9.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star10.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star12.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star13.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star14.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star15.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			star16.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			lineRenderer.startColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			lineRenderer2.startColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			lineRenderer.endColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			lineRenderer2.endColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			lineRenderer3.startColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			lineRenderer3.endColor = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			antaresText.color = new Color(constellationColor.r, constellationColor.g, constellationColor.b, Mathf.Lerp(1f, 0f, step));
			yield return new WaitForSeconds(waitTime);
		}
		blackoutImage.enabled = false;
		// This is the only place play is set back to Ready after Awake held it.
		GameManager.instance.status = GameManager.Status.Ready;
	}
}
