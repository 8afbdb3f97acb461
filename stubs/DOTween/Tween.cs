// Stand-in for DOTween (DG.Tweening): Tween and Tweener, the handles of running tweens.
namespace DG.Tweening
{
    public abstract class Tween
    {
        internal Ease easeType = Ease.Linear;

        /// <summary>
        /// True once the tween has reached its end or its target is gone.
        /// </summary>
        public bool IsComplete { get; internal set; }

        /// <summary>
        /// Moves the tween on by the seconds; returns false once it is complete.
        /// </summary>
        internal abstract bool Advance(float deltaTime);

        internal float ApplyEase(float t)
        {
            switch (easeType)
            {
                case Ease.InOutSine:
                    return -0.5f * ((float)System.Math.Cos(System.Math.PI * t) - 1f);
                default:
                    return t;
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }
}
