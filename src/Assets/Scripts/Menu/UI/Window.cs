/*
 * Sliding panel that starts hidden: Awake records the panel's resting position and deactivates the
 * object. Open reactivates it and puts the panel back at that position. Close slides the panel
 * above the canvas and deactivates it once it arrives. Both cancel any running animation, and the
 * isOpen flag makes repeat calls do nothing.
 */
using UnityEngine;
using System.Collections;

public class Window : MonoBehaviour
{
    public string id;                    // Unique id
    public float slideSpeed = 12f;       // Movement speed
    public RectTransform animatedPanel; // Panel that moves

    private RectTransform canvasRect;

    private Vector2 closedPos;
    private Vector2 openPos;             // Open position
    private Vector2 originalPos;
    private Coroutine animRoutine;
    private bool isOpen;


    void Awake()
    {
        if (animatedPanel == null)
        {
            Debug.LogError($"[Window] Animated panel not assigned on '{name}'");
            enabled = false;
            return;
        }

        // Needs a Canvas among the panel's parents, because the canvas height sets how far the
        // panel slides.
        canvasRect = animatedPanel.GetComponentInParent<Canvas>().GetComponent<RectTransform>();
        originalPos = animatedPanel.anchoredPosition;
        gameObject.SetActive(false);
    }

    // --------------------------------------------------------
    // OPEN
    // --------------------------------------------------------
    public void Open()
    {
        if (isOpen)
        {
            return;
        }

        isOpen = true;
        gameObject.SetActive(true);

        // Stops a close slide that is still running, so it cannot deactivate the object after the
        // window reopens.
        if (animRoutine != null)
        {
            StopCoroutine(animRoutine);
        }

        if (animatedPanel.anchoredPosition != originalPos)
        {
            animatedPanel.anchoredPosition = originalPos;
        }
    }

    IEnumerator OpenDelayed()
    {
        yield return null; // Wait one frame so Canvas updates its layout
        CalculateOpenPosition();
        animRoutine = StartCoroutine(OpenAnim());
    }

    // --------------------------------------------------------
    // CLOSE
    // --------------------------------------------------------
    public void Close()
    {
        if (!isOpen)
        {
            return;
        }

        isOpen = false;

        if (animRoutine != null)
        {
            StopCoroutine(animRoutine);
        }

        animRoutine = StartCoroutine(CloseAnim());
    }

    // --------------------------------------------------------
    // POSITION CALCULATION
    // --------------------------------------------------------
    void CalculateOpenPosition()
    {
        openPos = new Vector2(0, -200);
    }

    // --------------------------------------------------------
    // ANIMATIONS
    // --------------------------------------------------------
    IEnumerator OpenAnim()
    {
        // Starts above the visible area at half the canvas height plus the panel height, e.g. 540
        // + 400 = 940 for a 1080-high canvas and a 400-high panel.
        float offset = canvasRect.rect.height * 0.5f + animatedPanel.rect.height;
        animatedPanel.anchoredPosition = new Vector2(openPos.x, offset);

        // Moves a fixed fraction of the remaining distance each frame, using unscaled time so it
        // still runs when the time scale is zero, and snaps once within 0.5 units.
        while (Mathf.Abs(animatedPanel.anchoredPosition.y - openPos.y) > 0.5f)
        {
            animatedPanel.anchoredPosition =
                Vector2.Lerp(animatedPanel.anchoredPosition, openPos, Time.unscaledDeltaTime * slideSpeed);
            yield return null;
        }

        animatedPanel.anchoredPosition = openPos;
    }

    IEnumerator CloseAnim()
    {
        // Slide out beyond canvas height
        float offset = canvasRect.rect.height * 0.5f + animatedPanel.rect.height;
        // Keeps the resting x and slides up to the same off-screen height that OpenAnim starts
        // from.
        Vector2 targetPos = new Vector2(originalPos.x, offset);

        while (Mathf.Abs(animatedPanel.anchoredPosition.y - targetPos.y) > 0.5f)
        {
            animatedPanel.anchoredPosition =
                Vector2.Lerp(animatedPanel.anchoredPosition, targetPos, Time.unscaledDeltaTime * slideSpeed);
            yield return null;
        }

        animatedPanel.anchoredPosition = targetPos;
        // Deactivated only after the slide finishes; Open stops this coroutine first if the window
        // is reopened.
        gameObject.SetActive(false);
    }

    // --------------------------------------------------------
    // BUTTONS!
    // --------------------------------------------------------
    public void CloseButton()
    {
        // Goes through Windows so its open set and the game state update too.
        Windows.Instance.Close(id);
    }
}
