using System;
using DG.Tweening;

/// <summary>
/// DOTween helpers.
/// </summary>
public static class DOTweenUtil
{
    /// <summary>
    /// Calls the action after the delay in game time, through a tween.
    /// </summary>
    public static Tween DelayAction(float delay, Action action)
    {
        float elapsed = 0f;
        return DOTween.To(() => elapsed, value => elapsed = value, delay, delay).OnComplete(() => action());
    }
}
