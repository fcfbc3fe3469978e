/*
 * A townsperson. It waits hidden in its building, shows while an enemy pulls it up, and either goes
 * back inside when the capture stops or is gone for good once an enemy carries it off.
 * OnCitizenCaptureEnd tells whether a capture ended with the citizen taken (true) or saved (false).
 */
using UnityEngine;

public class Citizen : MonoBehaviour
{
	public delegate void CitizenCaptureEndHandler(bool isCaptured);
	public static event CitizenCaptureEndHandler OnCitizenCaptureEnd;

	public bool isBeingCaptured;
	public bool isCaptured;
	public bool isGone;

	public void StartCapture()
	{
		isBeingCaptured = true;
		gameObject.SetActive(true);
	}

	public void MarkCaptured()
	{
		isCaptured = true;
	}

	public void StopCapture()
	{
		isBeingCaptured = isCaptured = false;
		gameObject.SetActive(false);
		if (OnCitizenCaptureEnd != null) OnCitizenCaptureEnd(false);
	}

	public void MarkGone()
	{
		if (isGone) return;
		isGone = true;
		isBeingCaptured = false;
		gameObject.SetActive(false);
		if (OnCitizenCaptureEnd != null) OnCitizenCaptureEnd(true);
	}
}
