// Stand-in for NGUI, the UI kit: labels, buttons, tweens and the scroll view, as far as the game
// calls them. The Player wires each button's onClick and each tween's onFinished.
using System;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UIButton : MonoBehaviour
{
    public string normalSprite;
    public Color defaultColor = Color.white, hover = Color.white, pressed = Color.white;
    public Action onClick;
}

/// <summary>
/// Plays while enabled, from factor 0 to 1 over duration seconds, then disables itself and calls onFinished.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1;
    public float factor;
    public Action onFinished;

    public void Play() { PlayForward(); }
    public void PlayForward() { enabled = true; }

    public void ResetToBeginning()
    {
        factor = 0;
        Apply(0);
    }

    protected void Update()
    {
        factor = Math.Min(1, factor + 1 / (60 * duration));
        Apply(factor);
        if (factor < 1) return;
        enabled = false;
        onFinished?.Invoke();
    }

    protected abstract void Apply(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float factor) { transform.position = from + (to - from) * factor; }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void Apply(float factor) { transform.eulerAngles = from + (to - from) * factor; }
}

public class TweenAlpha : UITweener
{
    public float from, to = 1, value;
    protected override void Apply(float factor) { value = from + (to - from) * factor; }
}

public class UIScrollView : MonoBehaviour
{
    public void MoveRelative(Vector3 relative) { transform.position += relative; }
}

public class UICenterOnChild : MonoBehaviour
{
    public void CenterOn(Transform target) { GetComponent<UIScrollView>().MoveRelative(transform.position - target.position); }
}
