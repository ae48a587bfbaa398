// Stand-in for the EasyTween UI asset (no animation drawn): opens and closes the object it sits on; written from the callers.
using UnityEngine;

public class EasyTween : MonoBehaviour
{
    float duration = 0.5f;
    bool unscaled;
    bool closing;
    float closeLeft;

    // Opening activates the object at once; closing deactivates it once the duration has passed.
    // The scripts give no target, so the object toggled is this component's own.
    public void OpenCloseObjectAnimation()
    {
        if (!gameObject.activeSelf || closing)
        {
            closing = false;
            gameObject.SetActive(true);
            return;
        }
        closing = true;
        closeLeft = duration;
        if (duration <= 0f)
        {
            Close();
        }
    }

    public void SetAnimatioDuration(float seconds)
    {
        duration = seconds;
    }

    public void SetUnscaledTimeAnimation(bool value)
    {
        unscaled = value;
    }

    // The object stays active while closing, so its Update counts the time.
    void Update()
    {
        if (!closing)
        {
            return;
        }
        closeLeft -= unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        if (closeLeft <= 0f)
        {
            Close();
        }
    }

    void Close()
    {
        closing = false;
        gameObject.SetActive(false);
    }
}
