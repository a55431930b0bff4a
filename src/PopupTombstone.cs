/*
 * Animates a popup by sliding it up from 100 units below its rest position while fading child
 * graphics in, and reverses this on hide before deactivating it. Each graphic's original alpha is
 * cached on first use, so fades return to that alpha and not to full opacity. A transparent
 * raycast-blocking child covers the popup while a tween runs. Its presence also tells Show that an
 * animation is in progress. An optional PopupBackground is shown and hidden alongside the popup.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupTombstone : PopupAnimation
{
    private RectTransform _rt;
    private Dictionary<Graphic, float> _graphicsOrigins;
    
    [Header("Background (if needed and not a parent)")]
    public PopupBackground notParentBackground;
    
    [Header("Should Animation Block All Raycasts?")]
    public bool isBlockFullscreen = false;
    
    private const float yOffset = 100f;
    private Vector2 positionOrigin = default;
    
    private RectTransform raycastBlocker;

    private RectTransform rt 
    {
        get
        {
            if (_rt == null)
            {
                _rt = (RectTransform)transform;
            }
            return _rt;
        }
    }

    private Dictionary<Graphic, float> graphicsOrigins
    {
        get
        {
            if (_graphicsOrigins == null)
            {
                _graphicsOrigins = new Dictionary<Graphic, float>();
                // Without the includeInactive flag, children that are inactive when the cache is
                // built are left out of every later fade.
                var uiElements = GetComponentsInChildren<Graphic>();
                foreach(var graphic in uiElements)
                {
                    _graphicsOrigins.Add(graphic, graphic.color.a);
                }
            }
            return _graphicsOrigins;
        }
    }

    private void OnEnable()
    {
        // The rest position is read anew on every enable, so the popup must be at rest when it is
        // activated. For example, a rest position of (0, 50) makes the slide start at (0, -50).
        positionOrigin = rt.anchoredPosition;
        // Killing running tweens stops an unfinished hide from completing and deactivating the
        // popup during this show.
        rt.DOKill();
        rt.anchoredPosition = positionOrigin - yOffset * Vector2.up;
        CreateBlocker();
        rt.DOAnchorPos(positionOrigin, DURATION).SetEase(SHOW_EASE).OnComplete(() => { DestroyBlocker(); });

        foreach(var graphic in graphicsOrigins.Keys)
        {
            graphic.DOKill();
            graphic.color = graphic.color.WithAlpha(0f);
            graphic.DOFade(graphicsOrigins[graphic], DURATION).SetEase(SHOW_EASE);
        }
    }

    public override void Show()
    { 
        var background = notParentBackground ?? transform.parent.GetComponent<PopupBackground>();
        if (background != null)
        {
            background.Show();
        }

        // A popup still sliding in or out is active, so OnEnable won't run: its show is replayed
        // from the rest position.
        if (gameObject.activeSelf && raycastBlocker != null)
        {
            // OnEnable takes the current position as the origin, so this reset keeps a mid-tween
            // position from becoming the new rest position.
            rt.anchoredPosition = positionOrigin;
            OnEnable();
        }
        gameObject.SetActive(true);
    }

    public override void Hide()
    { 
        // Hiding an inactive popup does nothing, and its background is left as it is.
        if (!gameObject.activeSelf)
        {
            return;
        }

        var background = notParentBackground ?? transform.parent.GetComponent<PopupBackground>();
        if (background != null)
        {
            background.Hide();
        }

        rt.DOKill();
        var newPosition = positionOrigin - yOffset * Vector2.up;
        CreateBlocker();

        rt.DOAnchorPos(newPosition, DURATION).SetEase(HIDE_EASE).OnComplete(() =>
        {
            // The position is restored before deactivation, so the next OnEnable reads the true
            // rest position.
            rt.anchoredPosition = positionOrigin;
            gameObject.SetActive(false);
            DestroyBlocker();
        });

        foreach(var graphic in graphicsOrigins.Keys)
        {
            graphic.DOKill();
            graphic.DOFade(0, DURATION).SetEase(HIDE_EASE);
        }
    }

    private void CreateBlocker()
    {
        // Overlapping shows and hides reuse one blocker instead of stacking several.
        if (raycastBlocker == null)
        {
            var go = new GameObject("RaycastBlocker");
            go.transform.parent = this.transform;
            var image = go.AddComponent<Image>();
            image.sprite = null;
            image.color = Color.clear;
            image.raycastTarget = true;

            raycastBlocker = (RectTransform)go.transform;
            raycastBlocker.SetAsLastSibling();
            raycastBlocker.anchoredPosition = Vector2.zero;
            raycastBlocker.localScale = Vector3.one;
            // 9000 units per side spans the screen; otherwise the blocker matches the popup's own
            // size.
            raycastBlocker.sizeDelta = isBlockFullscreen ? 9000 * Vector2.one : rt.sizeDelta;
        }
    }

    private void DestroyBlocker()
    {
        if (raycastBlocker != null)
        {
            // Destroy takes effect at the end of the frame, after which the field compares equal
            // to null, so CreateBlocker builds a new blocker.
            Destroy(raycastBlocker.gameObject);
        }
    }
}
