/*
 * Moves an object inside a box: each frame it turns by a fixed angle around local z and moves
 * along its local up axis. When a probe point ahead of it leaves the boundary renderer's bounds,
 * it stops its named move tween and starts a short random iTween turn. isProcessBlock gates all of
 * Update; BehaviorStart clears it, and the Stop, Pause and Resume methods set or clear it while
 * acting on every tween on the object. isWaitTurning links Update to the turn tween: MoveTurn sets
 * it, and TurnFinish or MoveTurnStop clears it.
 */
using System;
using UnityEngine;

public class DotMove_009 : MonoBehaviour
{
    protected enum AnimalAxis
    {
        x,	// mirror image x
        y,	// mirror image y
        z,	// mirror image z
    }

    public GameObject boundary;
    public float speed;
    protected bool isMoving = false;
    protected bool isWaitTurning = false;
    protected Vector3 movePos;
    protected Vector3 rotateByDegree;
    protected Vector3 forwardSeekVector;
    protected RaycastHit hit;
    protected Vector3 orgPos;
    protected Vector3 orgAngle;
    protected Vector3 moveAngle;
    protected bool isTrunRight;
    public bool isProcessBlock = true;
    /// <summary>
    /// Degrees added around local z on every frame, not scaled by time: at 5 and 60 frames per
    /// second the heading turns about 300 degrees per second.
    /// </summary>
    public float moveAngleZ = 5f;

    // Use this for initialization
    protected virtual void Start()
    {
        // Kept for the parameterless MoveOriginalPos, which tweens back to where the object
        // started.
        orgPos = transform.position;
        orgAngle = transform.rotation.eulerAngles;
        moveAngle = Vector3.zero;

        // 0: 왼쪽으로 꺾을수있는 방향으로 회전중
        // 1: 오른쪽으로 꺾을수있은 방향으로 회전중
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            // Random.Range with int arguments excludes the upper bound, so this is an even pick
            // between 0 and 1 that sets the drift direction.
            isTrunRight = true;
        }
        else
        {
            isTrunRight = false;
        }
    }

    public virtual void Update()
    {
        // Starts true, so the object stays still until BehaviorStart runs.
        if (isProcessBlock)
            return;

        //머물러있을때, 유영한다.
        if (!isMoving && !isWaitTurning)
        {
            MoveTurnStop();
            MoveStart();
        }

        // Probe point one collider height ahead along local up: with height 2 at the origin facing
        // world up it is (0, 2, 0).
        forwardSeekVector = transform.up * gameObject.GetComponent<Collider>().bounds.size.y + transform.position;

        // Axis-aligned box test, min = center - size/2 and max = center + size/2: with center 0
        // and size 10 the range is -5 to 5, so a probe at y = 6 starts a turn.
        if (forwardSeekVector.x < boundary.GetComponent<Renderer>().bounds.center.x - boundary.GetComponent<Renderer>().bounds.size.x / 2
            || (forwardSeekVector.x > boundary.GetComponent<Renderer>().bounds.center.x + boundary.GetComponent<Renderer>().bounds.size.x / 2)
            || (forwardSeekVector.y < boundary.GetComponent<Renderer>().bounds.center.y - boundary.GetComponent<Renderer>().bounds.size.y / 2)
            || (forwardSeekVector.y > boundary.GetComponent<Renderer>().bounds.center.y + boundary.GetComponent<Renderer>().bounds.size.y / 2)
            || (forwardSeekVector.z < boundary.GetComponent<Renderer>().bounds.center.z - boundary.GetComponent<Renderer>().bounds.size.z / 2)
            || (forwardSeekVector.z > boundary.GetComponent<Renderer>().bounds.center.z + boundary.GetComponent<Renderer>().bounds.size.z / 2))
        {
            // 첫번째 대상이 있는 경우, iTween이 진행되는 동안 다시 로테이션 연산이 되지 않도록 처리한다.
            if (!isWaitTurning)
            {
                // 수족관 범위를 벗어난 경우, 모든 움직임 및 에니메이션을 중지한다.
                MoveStop();

                // 이동중인 방향의 반대로 회전한다.
                MoveTurn();
            }
        }
    }

    protected virtual void MoveStart()
    {
        if (!isTrunRight)
        {
            //왼쪽으로 꺾을수 있는 방향...
            moveAngle.z = moveAngleZ;
        }
        else
        {
            //오른쪽으로 꺾을수 있는 방향...
            moveAngle.z = -moveAngleZ;
        }
        // moveAngle is this frame's turn of moveAngleZ, applied as a relative rotation, so the
        // heading drifts steadily and keeps the turns made at the edge.
        transform.Rotate(moveAngle);

        transform.position += transform.up * (Time.deltaTime * speed);
    }

    protected void MoveStop()
    {
        // The name carries GetInstanceID, so only this component's move tween stops, such as the
        // MoveTo started by MoveOriginalPos.
        iTween.StopByName(gameObject, "Move" + GetInstanceID());
    }

    protected virtual void OnMoveUpdate()
    {
    }

    //--- 무록조정이 끝나면, 터닝이 완료된 상태로 진행한다.
    protected virtual void MoveTurn()
    {
        rotateByDegree = Vector3.zero;

        // Set before the tween starts so Update neither steers nor starts another turn until
        // TurnFinish clears it.
        isWaitTurning = true;

        // iTween RotateBy reads amount as fractions of a full turn, so 0 to 60/180 gives up to
        // about 120 degrees around z.
        rotateByDegree = new Vector3(
            0.0f,
            0.0f,
            UnityEngine.Random.Range(0.0f, 60f / 180f)
        );

        // With a time of 0.001 seconds the turn lands almost at once, and its oncomplete
        // TurnFinish lets drifting resume.
        iTween.RotateBy(gameObject, iTween.Hash(
            "name", "Rotate" + GetInstanceID(),
            "amount", rotateByDegree,
            "time", 0.001f,
            "easetype", "linear",
            "onupdate", "OnMoveUpdate",
            "onupdatetarget", gameObject,
            "oncompletetarget", gameObject,
            "oncomplete", "TurnFinish"
        ));
    }

    protected void MoveTurnStop()
    {
        isWaitTurning = false;
        iTween.StopByName(gameObject, "Rotate" + GetInstanceID());
    }

    protected virtual void TurnFinish()
    {
        isWaitTurning = false;
    }

    protected void BehaviorStart()
    {
        isMoving = false;
        isWaitTurning = false;
        isProcessBlock = false;
    }

    protected void BehaviorStop()
    {
        isProcessBlock = true;
        iTween.Stop(gameObject);
    }

    protected void BehaviorResume()
    {
        isProcessBlock = false;
        iTween.Resume(gameObject);
    }

    protected void BehaviorPause()
    {
        isProcessBlock = true;
        iTween.Pause(gameObject);
    }

    public void MoveOriginalPos(Vector3 pos)
    {
        // Stopping first blocks Update, so the object is not steered while it returns.
        BehaviorStop();

        iTween.RotateTo(gameObject, iTween.Hash(
            "name", "Rotate" + GetInstanceID(),
            "rotation", Vector3.zero,
            "time", 0.5f,
            "easetype", iTween.EaseType.easeOutCirc
        ));

        iTween.MoveTo(gameObject, iTween.Hash(
            "name", "Move" + GetInstanceID(),
            "position", pos,
            "time", 1f,
            "easetype", iTween.EaseType.easeOutCirc,
            "oncomplete", "MoveEnd",
            "oncompletetarget", gameObject
        ));
    }

    public void MoveOriginalPos()
    {
        BehaviorStop();

        iTween.RotateTo(gameObject, iTween.Hash(
            "name", "Rotate" + GetInstanceID(),
            "rotation", Vector3.zero,
            "time", 0.5f,
            "easetype", iTween.EaseType.easeOutCirc
        ));

        iTween.MoveTo(gameObject, iTween.Hash(
            "name", "Move" + GetInstanceID(),
            "position", orgPos,
            "time", 1f,
            "easetype", iTween.EaseType.easeOutCirc,
            "oncomplete", "MoveEnd",
            "oncompletetarget", gameObject
        ));
    }

    private void MoveEnd()
    {
        // Expects at least one child; Unity's GetChild throws when the index is out of range.
        transform.GetChild(0).gameObject.SetActive(false);
    }
}
