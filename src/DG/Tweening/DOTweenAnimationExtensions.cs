/// <summary>
/// Purpose: Extensions for DOTween Modules
/// </summary>

using UnityEngine;

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        /// <summary>
        /// True when the component is a T or any subclass of T.
        /// </summary>
        public static bool IsSameOrSubclassOf<T>(this Component t) { return t is T; }
    }
}
