/*
 * Adapts Android animation start, end and repeat callbacks to optional C# delegates. Each property
 * may be set or replaced at any time, and an unset one makes its callback do nothing.
 */
using Android.Views.Animations;
using Java.Lang;

namespace Meldabex.Droid.Phone.Base.Listeners;

public class AnimationListener : Java.Lang.Object, Animation.IAnimationListener
{
    public Action<Animation> OnAnimationStarted { get; set; }
    public Action<Animation> OnAnimationEnded { get; set; }
    public Action<Animation> OnAnimationRepeated { get; set; }

    public void OnAnimationEnd(Animation animation)
    {
        OnAnimationEnded?.Invoke(animation);
    }

    public void OnAnimationRepeat(Animation animation)
    {
        OnAnimationRepeated?.Invoke(animation);
    }

    public void OnAnimationStart(Animation animation)
    {
        OnAnimationStarted?.Invoke(animation);
    }
}
