// Stand-in for DOTween's enums (DG.Tweening.Ease, LoopType, ShakeRandomnessMode) and delegates
// (TweenCallback, DOGetter, DOSetter).
namespace DG.Tweening
{
    /// <summary>Stored by SetEase; the stand-in plays every ease as Linear.</summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InOutCubic,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InCirc,
        OutCirc,
        InOutCirc,
        InElastic,
        OutElastic,
        InOutElastic,
        InBack,
        OutBack,
        InOutBack,
        InBounce,
        OutBounce,
        InOutBounce,
        Flash,
        InFlash,
        OutFlash,
        InOutFlash,
        INTERNAL_Zero,
        INTERNAL_Custom,
    }

    /// <summary>Incremental plays as Restart in the stand-in.</summary>
    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental,
    }

    public enum ShakeRandomnessMode
    {
        Full,
        Harmonic,
    }

    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
