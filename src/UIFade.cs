using UnityEngine;
using System;

/// <summary>
/// Fade level
/// </summary>

public class UIFade : MonoBehaviour
{
    private Animator anim;
    private Action eventOut;

    /// <summary>
    /// While one fade-out is pending, later calls are ignored, including their callbacks.
    /// </summary>
    public void OnOut(Action eventOut)
    {
        if (this.eventOut == null)
        {
            this.eventOut = eventOut;
            anim.SetBool("out", true);
        }
    }

    public void Awake()
    {
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// The callback runs once, when layer 0 reaches state "On". It is cleared first, so the
    /// callback may request a new fade.
    /// </summary>
    public void Update()
    {
        if (eventOut != null)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("On"))
            {
                Action callback = eventOut;
                eventOut = null;
                callback();
            }
        }
    }
}
