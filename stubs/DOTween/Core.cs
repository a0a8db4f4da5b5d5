// Stand-in for DOTween's getter/setter delegates and plugin option types (outside code, not available here).
namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InSine, OutSine, InQuad, OutQuad, InOutQuad, OutExpo, InBack, OutBack, InOutBack }

    public enum RotateMode { Fast }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }
    public struct FloatOptions { }
    public struct ColorOptions { }
    public struct VectorOptions { }
    public struct QuaternionOptions { }
}
