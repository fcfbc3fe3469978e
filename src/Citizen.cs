/*
 * A townsperson. It waits hidden in its building and shows only while an enemy pulls it up; once
 * aboard it is hidden again, to go back inside if the capture stops or to be gone for good if the
 * enemy carries it off. OnCitizenCaptureEnd tells whether a capture ended with the citizen taken
 * (true) or saved (false).
 */
using UnityEngine;

public class Citizen : MonoBehaviour
{
	public delegate void CitizenCaptureEndHandler(bool isCaptured);
	public static event CitizenCaptureEndHandler OnCitizenCaptureEnd;

	[HideInInspector] public bool isGone;

	public void StartCapture()
	{
		gameObject.SetActive(true);
	}

	public void MarkCaptured()
	{
		gameObject.SetActive(false);
	}

	public void StopCapture()
	{
		gameObject.SetActive(false);
		if (OnCitizenCaptureEnd != null) OnCitizenCaptureEnd(false);
	}

	public void MarkGone()
	{
		if (isGone) return;
		isGone = true;
		gameObject.SetActive(false);
		if (OnCitizenCaptureEnd != null) OnCitizenCaptureEnd(true);
	}
}
