// Stand-in for the Unity engine (UnityEngine): TrackedReference, the base of AnimationState.
namespace UnityEngine
{
    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists) { return (object)exists != null; }
    }
}
