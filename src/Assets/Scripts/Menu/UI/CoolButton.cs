/*
 * Animated UI button with two modes: a plain click that runs a delegate, or a godpower button that
 * asks GodpowersManager to activate an id. Every click plays a shrink-and-return scale animation.
 * In godpower mode, Update also tilts the button while that power is active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Button))]
public class CoolButton : MonoBehaviour
{
    public enum ButtonType { Click, Godpower }
    public ButtonType type;

    public float clickScale = 0.85f;
    public float animationTime = 0.15f;

    public string godpowerId;

    // generalized delegate for normal buttons
    public System.Action onClickAction;

    // Tilt while active
    public float tiltAngle = 10f;

    /// <summary>
    /// Scale captured in Awake, which the click animation always returns to.
    /// </summary>
    private Vector3 _originalScale;
    private Button _button;
    private bool _isActiveGodpower;

    void Awake()
    {
        _button = GetComponent<Button>();
        _originalScale = transform.localScale;

        _button.onClick.AddListener(OnClicked);
    }

    void Update()
    {
        if (type == ButtonType.Godpower)
        {
            // The rotation below eases toward the target angle each frame; at 60 fps the factor is
            // about 0.17, closing a sixth of the remaining gap per frame.
            bool isActive = GodpowersManager.Instance.IsActive(godpowerId);

            // animate tilt while active
            transform.rotation = Quaternion.Lerp(
                transform.rotation,
                Quaternion.Euler(0f, 0f, isActive ? tiltAngle : 0f),
                Time.deltaTime * 10f
            );
        }
    }

    void OnClicked()
    {
        StartCoroutine(ClickAnim());

        if (type == ButtonType.Click)
        {
            onClickAction.Invoke();
        }
        else if (type == ButtonType.Godpower)
        {
            GodpowersManager.Instance.ActivateGodpower(godpowerId);
        }
    }

    IEnumerator ClickAnim()
    {
        // Shrinks to clickScale over animationTime, then grows back over the same time: 0.85 and
        // 0.15 give a 0.3 second press.
        Vector3 target = _originalScale * clickScale;

        float t = 0;
        while (t < animationTime)
        {
            transform.localScale = Vector3.Lerp(_originalScale, target, t / animationTime);
            t += Time.deltaTime;
            yield return null;
        }

        // Snaps to the exact end scale, since the loop stops before t reaches animationTime.
        transform.localScale = target;

        t = 0;
        while (t < animationTime)
        {
            transform.localScale = Vector3.Lerp(target, _originalScale, t / animationTime);
            t += Time.deltaTime;
            yield return null;
        }

        transform.localScale = _originalScale;
    }
}
