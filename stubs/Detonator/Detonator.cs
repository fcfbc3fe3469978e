// Stand-in for the Detonator explosion framework: an explosion whose range grows from nothing to maxRange over its
// duration once it starts.
using UnityEngine;

public class Detonator : MonoBehaviour
{
    public Vector3 range, maxRange = Vector3.one;
    public float duration = 1f;
    float elapsed;

    void Update()
    {
        elapsed += Time.deltaTime;
        range = Vector3.Lerp(Vector3.zero, maxRange, duration > 0f ? elapsed / duration : 1f);
    }
}
