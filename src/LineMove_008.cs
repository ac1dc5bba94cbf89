/*
 * Moves its object back and forth along local z once unblocked. Update calls Move each frame while
 * isProcessBlock is false, stepping +z for MOVE_COUNT_MAX frames and -z for as many more before
 * the counter wraps. Start records the starting pose and picks a random turn direction for Turn.
 * MoveOriginalPos sets the block and stops this object's tweens. It then eases the rotation back
 * to the start angle and the position to a given point or to the start, hiding the first child on
 * arrival.
 */
using UnityEngine;

public class LineMove_008 : MonoBehaviour
{
    public enum DotAxis
    {
        x,
        y,
        z
    }

    public DotAxis dotAxis = DotAxis.y;
    public float MOVE_VALUE = 3.0f;
    private int moveCount;
    private float moveGap;
    public int MOVE_COUNT_MAX = 50;
    /// <summary>
    /// Stays true until a controller clears it, so the object does not move by itself after Start.
    /// </summary>
    public bool isProcessBlock = true;
    public bool isTrunRight;

    public float turnAngleValue = 15;

    protected Vector3 orgPos;
    protected Vector3 movePos;
    protected Vector3 orgAngle;
    protected Vector3 moveAngle;
    protected float moveAngleValue;

    private void Start()
    {
        orgPos = transform.position;
        movePos = transform.localPosition;
        orgAngle = transform.rotation.eulerAngles;
        moveAngle = transform.rotation.eulerAngles;

        moveCount = 0;

        // 회전 방향
        if (Random.Range(0, 2) == 0)
        {
            isTrunRight = true;
        }
        else
        {
            isTrunRight = false;
        }
    }

    private void Update()
    {
        if (isProcessBlock)
            return;

        Move();
    }

    private void Move()
    {
        // Unlike LineCycleMove_008 there is no speed factor; distance per frame is MOVE_VALUE
        // times smoothed frame time.
        moveGap = MOVE_VALUE * Time.smoothDeltaTime;

        // With the default 50, frames 0 to 49 add and frames 50 to 99 subtract, and then the
        // counter wraps to 0.
        if (moveCount < MOVE_COUNT_MAX)
        {
            movePos.z += moveGap;
        }
        else if (moveCount >= MOVE_COUNT_MAX && moveCount < (MOVE_COUNT_MAX * 2))
        {
            movePos.z -= moveGap;
        }
        transform.localPosition = movePos;

        moveCount++;
        if (moveCount == (MOVE_COUNT_MAX * 2))
            moveCount = 0;
    }

    private void Turn()
    {
        // Subtracts turnAngleValue on the chosen axis when isTrunRight is set and adds it
        // otherwise, then applies the result as world euler angles. Calls accumulate: three calls
        // with 15 give 45 degrees.
        if (!isTrunRight)
        {
            switch (dotAxis)
            {
                case DotAxis.x:
                    moveAngle.x += turnAngleValue;
                    break;

                case DotAxis.y:
                    moveAngle.y += turnAngleValue;
                    break;

                case DotAxis.z:
                    moveAngle.z += turnAngleValue;
                    break;
            }
        }
        else
        {
            switch (dotAxis)
            {
                case DotAxis.x:
                    moveAngle.x -= turnAngleValue;
                    break;

                case DotAxis.y:
                    moveAngle.y -= turnAngleValue;
                    break;

                case DotAxis.z:
                    moveAngle.z -= turnAngleValue;
                    break;
            }
        }
        transform.eulerAngles = moveAngle;
    }

    protected void MoveStop()
    {
        // Blocking first keeps Update from moving the object while the return tweens run.
        isProcessBlock = true;
        iTween.Stop(gameObject);
    }

    public void MoveOriginalPos(Vector3 pos)
    {
        MoveStop();

        iTween.RotateTo(this.gameObject, iTween.Hash("name", "Rotate" + GetInstanceID(),
            "rotation", orgAngle, "time", 0.5f, "easetype", iTween.EaseType.linear));

        // On completion, iTween calls MoveEnd on this object.
        iTween.MoveTo(this.gameObject, iTween.Hash("name", "Move" + GetInstanceID(),
            "position", pos, "time", 1.0f, "easetype", iTween.EaseType.linear, "oncomplete", "MoveEnd", "oncompletetarget", gameObject));
    }

    public void MoveOriginalPos()
    {
        MoveStop();

        iTween.RotateTo(this.gameObject, iTween.Hash("name", "Rotate" + GetInstanceID(),
            "rotation", orgAngle, "time", 0.5f, "easetype", iTween.EaseType.linear));

        iTween.MoveTo(this.gameObject, iTween.Hash("name", "Move" + GetInstanceID(),
            "position", orgPos, "time", 1.0f, "easetype", iTween.EaseType.linear, "oncomplete", "MoveEnd", "oncompletetarget", gameObject));
    }

    private void MoveEnd()
    {
        // Hides only the first child, the one the controller showed when it unblocked this object.
        if (transform.childCount > 0)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
