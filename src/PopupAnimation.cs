/*
 * Base for popup show and hide animations, with a shared duration and linear easing.
 */
using UnityEngine;
using DG.Tweening;

public abstract class PopupAnimation : MonoBehaviour
{
    protected const float DURATION = 0.167f;
    protected const Ease SHOW_EASE = Ease.Linear;
    protected const Ease HIDE_EASE = Ease.Linear;
    
    public abstract void Show();
    public abstract void Hide();
}
