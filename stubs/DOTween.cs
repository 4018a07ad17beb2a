// Stand-in for DOTween (DG.Tweening): DOMove and DOMoveY move a Transform over the duration, through the frame loop.
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener { }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            float startTime = Time.time;
            Host.tweens.Add(() =>
            {
                if (target == null) return true;
                // Moves at a constant rate, unlike DOTween, whose default ease is OutQuad.
                float k = duration <= 0 ? 1 : Mathf.Clamp01((Time.time - startTime) / duration);
                target.position = start + (endValue - start) * k;
                return k >= 1;
            });
            return new Tweener();
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOMove(target, new Vector3(target.position.x, endValue, target.position.z), duration);
        }
    }
}
