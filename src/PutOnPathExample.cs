/*
 * An OnGUI slider sets a 0–1 fraction that places this object along an iTween path, facing a point
 * 0.05 further along; OnDrawGizmos draws the path.
 */
using UnityEngine;
public class PutOnPathExample : MonoBehaviour {
	
	public Transform[] path;
	public float percentage; 
	public GameObject item;
	
	
	void OnGUI(){
		percentage = GUI.HorizontalSlider(new Rect(23, 194, 204, 40), percentage, 0.0f, 1.0f);
		if (item) {
			iTween.PutOnPath(this.gameObject, path, percentage);
			transform.LookAt(iTween.PointOnPath(path, percentage+0.05f));
		}
	}
	
	void OnDrawGizmos(){
		iTween.DrawPath(path);
	}
}
