/*
 * Groups the banners of one menu page and exposes their buttons, textures and count accessors as
 * arrays in the same order as the serialized banners. Show and Hide change only the widget alpha.
 * SlideIn and SlideOut share one position tween, so starting a slide restarts any slide still
 * running.
 */
using System.Collections.Generic;
using UnityEngine;

public class DraftBanners : MonoBehaviour
{
    [SerializeField]
    private DraftBanner[] banners;
    [SerializeField]
    private UIWidget widget;    // for alpha.
    [SerializeField]
    private TweenPosition tween;// for slide in/out.

    public UIButton[] Buttons
    {
        get
        {
            List<UIButton> buttons = new List<UIButton>();
            foreach (var banner in banners)
                buttons.Add(banner.Button);
            return buttons.ToArray();
        }
    }

    public UITexture[] Textures
    {
        get
        {
            List<UITexture> textures = new List<UITexture>();
            foreach (var banner in banners)
                textures.Add(banner.Texture);
            return textures.ToArray();
        }
    }

    public DraftScene.DraftCountAccess[] Counts
    {
        get
        {
            List<DraftScene.DraftCountAccess> countAccesses = new List<DraftScene.DraftCountAccess>();
            foreach (var banner in banners)
                countAccesses.Add(banner.Count);
            return countAccesses.ToArray();
        }
    }

    public int Length
    {
        get
        {
            return banners.Length;
        }
    }

    public void Hide()
    {
        widget.alpha = 0;
    }

    public void Show()
    {
        widget.alpha = 1;
    }

    public void SlideIn(float _direction = 1)
    {
        tween.ResetToBeginning();
        tween.to = Vector3.zero;
        // With _direction 1 the page starts two screen widths to the left; with -1 it starts to
        // the right, e.g. on an 800-pixel screen from is (1600,0,0).
        tween.from = Vector3.left * Screen.width * 2 * _direction;
        tween.PlayForward();
        Show();
    }

    public void SlideOut(float _direction = 1)
    {
        tween.ResetToBeginning();
        // With _direction 1 the page leaves to the right, continuing SlideIn's left-to-right
        // motion; unlike SlideIn, alpha is left unchanged.
        tween.to = Vector3.right * Screen.width * 2 * _direction;
        tween.from = Vector3.zero;
        tween.PlayForward();
    }
}
