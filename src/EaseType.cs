/// <summary>
/// Names twenty easing choices, numbered from zero in declaration order.
/// </summary>
public enum EaseType
{
    bounce,InSine,InOutSine,InOutExpo,InOutCirc,InQuad,OutQuad,InOutQuad,InOutCubic,InOutQuart,InQuint,OutQuint,InOutQuint,InBack,OutBack,InOutBack,spring,Clerp,Lerp,Nice
}
