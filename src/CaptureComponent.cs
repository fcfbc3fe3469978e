/*
 * Capture state. Init, given a building, takes a citizen from it, plays the enemy's capture
 * animation, works out a pull speed from the distance and the capture time, and announces the
 * start. MoveOverTime, which a subclass starts, drags the citizen onto the enemy, raises the
 * success notices, marks the citizen captured and requests Capture_Complete. Finish, on death,
 * hands the citizen back to its building and raises the end notices. Static events carry the
 * enemy's name for outside listeners, while the instance delegates serve listeners tied to this
 * enemy.
 */
using UnityEngine;
using System.Collections;

public class CaptureComponent : BaseComponent
{
    /// <summary>
    /// captureTime copies this value when each component is created, so changing it later affects
    /// only components made afterwards.
    /// </summary>
    public static float CAPTURE_TIME = 8.0f;

    public delegate void OnEnemyCaptureBeginHandler(string enemyName);
    public delegate void OnEnemyCaptureSuccessHandler(string enemyName);
    public delegate void OnEnemyCaptureEndHandler(string enemyName);

    public delegate void OnThisEnemyCaptureBeginHandler();
    public delegate void OnThisEnemyCaptureSuccessHandler();
    public delegate void OnThisEnemyCaptureEndHandler();

    public OnThisEnemyCaptureBeginHandler captureBeginDelegate;
    public OnThisEnemyCaptureSuccessHandler captureSuccessDelegate;
    public OnThisEnemyCaptureEndHandler captureEndDelegate;

    public static event OnEnemyCaptureBeginHandler OnEnemyCaptureBegin;
    public static event OnEnemyCaptureSuccessHandler OnEnemyCaptureSuccess;
    public static event OnEnemyCaptureEndHandler OnEnemyCaptureEnd;

    protected Building targetedBuilding;
    public Citizen targetedCitizen;

    protected Transform citizenTransform;
    protected float captureVelocity;
    protected float captureTime = CAPTURE_TIME; // seconds

    public virtual void Init(EnemyBehavior inEB, Building inBuildingRef) {
        // base.Init sets _eb and _ebTransform, which the steps below read. It returns early if the
        // component is already initialised.
        base.Init (inEB);
        stateName = "Capture";

        targetedBuilding = inBuildingRef;

        // Order matters: the citizen and its transform must exist before PullCitizenToRobot
        // measures the distance.
        CaptureCitizenFromTargetBuilding();
        PullCitizenToRobot();
        DispatchCaptureEvents();
        
        Debug.Log("CaptureComponent :: Init");
    }
    
    protected void CaptureCitizenFromTargetBuilding() {
        targetedCitizen = BuildingManager.Instance.TakeCitizenFromBuilding(targetedBuilding);
        targetedCitizen.StartCapture();
        citizenTransform = targetedCitizen.transform;
    }
    
    protected void PullCitizenToRobot() {
        _eb.PlayAnimation("capture");

        float dist = Vector3.Magnitude( _ebTransform.position - citizenTransform.position );
        // A citizen 4 units away with captureTime 8 gives a captureVelocity of 0.5 units per
        // second.
        captureVelocity = dist / captureTime;
    }

    protected void DispatchCaptureEvents() {
        if (OnEnemyCaptureBegin != null)
            OnEnemyCaptureBegin (_eb.name);

        if (captureBeginDelegate != null)
            captureBeginDelegate();
    }

    
    // each state behaving, and state changes determined at step entrances and exits
    public override void Step() {
        base.Step();
    }

    protected IEnumerator MoveOverTime(float t)
    {
        Debug.Log("move over time capture component");
        
        // With t = 8, index grows by 1/8 per second of frame time, so the loop runs for about 8
        // seconds. Lerp clamps any overshoot past 1.
        float rate = 1 / t;
        float index = 0;


        Vector3 startPosition = citizenTransform.position;
        // The target is read once, so the citizen heads for where the enemy stood when the pull
        // began.
        Vector3 endPosition = _ebTransform.position;
        Vector3 lastPosition = startPosition;
        Vector3 newPosition = Vector3.zero;


        while(index < 1)
        {
            index += rate * Time.deltaTime;

            newPosition = Vector3.Lerp (startPosition, endPosition, index);
            // Moving by the step between lerp points, rather than assigning the point, keeps any
            // offset that other code gives the citizen during the pull.
            citizenTransform.Translate(newPosition - lastPosition, Space.World);
            lastPosition = citizenTransform.position;


            yield return null;
        }

        // Snaps to the exact end point after the frame-based steps.
        citizenTransform.position = endPosition;
        if (OnEnemyCaptureSuccess != null)
            OnEnemyCaptureSuccess (_eb.name);

        if (captureSuccessDelegate != null)
            captureSuccessDelegate();

        // The citizen is marked captured before the transition, which may finish this state.
        targetedCitizen.MarkCaptured();

        CaptureCompleted();
    }
    
    // called when the state "ends"
    public override void Finish(bool didDie) {
        
        Debug.Log("CaptureComponent.Finish()");
        
        // Only a dying enemy gives its citizen back. Otherwise the citizen stays with the enemy.
        // Clearing targetedCitizen first makes the return happen once.
        if (didDie) {
            if (targetedCitizen != null) {
                targetedCitizen = null;
                BuildingManager.Instance.ReturnCitizen(targetedBuilding);
            }
            
            
            if (OnEnemyCaptureEnd != null)
                OnEnemyCaptureEnd (_eb.name);

            if (captureEndDelegate != null)
                captureEndDelegate();

            targetedBuilding = null;
        }
        
        // Runs last, after the notices above have read _eb.name.
        base.Finish(didDie);
    }
    
    // signals EB that state is done
    protected void CaptureCompleted() {
        Debug.LogError ("CaptureComponent - CaptureCompleted");
        _eb.DoTransition(EnemyFSM.StateTransition.Capture_Complete);
    }
    
}
