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
            this.transform.rotation = Quaternion.Euler(this.angle*Mathf.Sin(this.bobWeight*Time.time),
                                                       this.transform.rotation.y,
                                                       this.transform.rotation.z);
        }
        else if (axis == BobAxis.YAxis)
        {
            this.transform.rotation = Quaternion.Euler(this.transform.rotation.x,
                                                       this.angle*Mathf.Sin(this.bobWeight*Time.time),
                                                       this.transform.rotation.z);
        }
        else
        {
            this.transform.rotation = Quaternion.Euler(this.transform.rotation.x,
                                                       this.transform.rotation.y,
                                                       this.angle*Mathf.Sin(this.bobWeight*Time.time));
        }
    }
}
