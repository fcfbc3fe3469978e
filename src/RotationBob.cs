/*
 * Swings the object about one chosen Euler axis to angle × sin(bobWeight × time), keeping the
 * other two angles from its current rotation. The rotation is set fresh each frame, not added to.
 * For example, angle 10 and bobWeight 0.05 swing between −10 and 10 degrees with a period of
 * 2π/0.05 ≈ 125.7 s.
 */
using UnityEngine;

public class RotationBob : MonoBehaviour
{
    public enum BobAxis
    {
        XAxis,
        YAxis,
        ZAxis
    };

    public BobAxis axis;
    public float angle;
    public float bobWeight = 0.05f;

    private void Update()
    {
        if (axis == BobAxis.XAxis)
        {
            // The other two angles are read back from eulerAngles every frame, so changes made to
            // them elsewhere are kept.
            this.transform.rotation = Quaternion.Euler(this.angle*Mathf.Sin(this.bobWeight*Time.time),
                                                       this.transform.eulerAngles.y,
                                                       this.transform.eulerAngles.z);
        }
        else if (axis == BobAxis.YAxis)
        {
            this.transform.rotation = Quaternion.Euler(this.transform.eulerAngles.x,
                                                       this.angle*Mathf.Sin(this.bobWeight*Time.time),
                                                       this.transform.eulerAngles.z);
        }
        else
        {
            // ZAxis reaches this branch, and so does any value other than XAxis or YAxis.
            this.transform.rotation = Quaternion.Euler(this.transform.eulerAngles.x,
                                                       this.transform.eulerAngles.y,
                                                       this.angle*Mathf.Sin(this.bobWeight*Time.time));
        }
    }
}
