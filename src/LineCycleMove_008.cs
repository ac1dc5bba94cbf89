/*
 * Moves its object back and forth along local x once unblocked. Each frame Update calls Move,
 * which adds a step for MOVE_COUNT_MAX frames, subtracts it for the next MOVE_COUNT_MAX frames,
 * and then wraps the counter. MoveStop sets isProcessBlock to freeze that loop. The
 * MoveOriginalPos overloads then tween the rotation back to the angle captured in Start and the
 * position to a given point or to the captured world position, hiding the first child when the
 * move finishes. Start must have run first so that orgPos and orgAngle hold real values.
 */
using UnityEngine;

public class LineCycleMove_008 : MonoBehaviour
{
    public enum DotAxis
    {
        x,
        y,
        z
    }

    public DotAxis dotAxis = DotAxis.y;
    public float speed = 5;

    public int moveCount;
    private float moveGap;
    public float MOVE_GAP_MAX = 3;
    public int MOVE_COUNT_MAX = 50;

    protected bool isMoving;
    protected bool isWaitTurning;
    public bool isProcessBlock = true;

    public float moveAngle_Max = 5;
    public float turnAngleValue = 15;
    protected Vector3 rotateByDegree;
    protected Vector3 forwardSeekVector;
    protected RaycastHit hit;

    protected Vector3 orgPos;
    protected Vector3 movePos;
    protected Vector3 orgAngle;
    protected Vector3 moveAngle;
    protected float moveAngleValue;


    // Start is called before the first frame update
    void Start()
    {
        orgPos = transform.position;
        movePos = transform.localPosition;
        orgAngle = transform.rotation.eulerAngles;
        moveAngle = transform.rotation.eulerAngles;

        moveCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (isProcessBlock)
            return;

        Move();
    }

    private void Move()
    {
        // Step length scales with smoothed frame time. With MOVE_GAP_MAX 3, speed 5 and a 0.02 s
        // frame, each frame moves 0.3 units.
        moveGap = MOVE_GAP_MAX * speed * Time.smoothDeltaTime;

        // The phases are counted in frames, not seconds. Frames 0 to MOVE_COUNT_MAX-1 push +x and
        // the next MOVE_COUNT_MAX frames pull -x, so the object returns close to its start only
        // when frame times stay steady.
        if (moveCount < MOVE_COUNT_MAX)
        {
            movePos.x += moveGap;
        }
        else if (moveCount >= MOVE_COUNT_MAX && moveCount < (MOVE_COUNT_MAX * 2))
        {
            movePos.x -= moveGap;
        }

        transform.localPosition = movePos;

        // The counter wraps at twice MOVE_COUNT_MAX, which is 100 with the default 50. If the
        // public moveCount is set at or above that, neither branch moves the object and the
        // counter is never reset.
        moveCount++;
        if (moveCount == (MOVE_COUNT_MAX * 2))
            moveCount = 0;
    }

    protected void MoveStop()
    {
        isProcessBlock = true;
        // Stops every iTween on this object, so earlier tweens do not compete with the return
        // tweens started right after.
        iTween.Stop(gameObject);
    }

    public void MoveOriginalPos(Vector3 pos)
    {
        MoveStop();

        // Tween names include the instance id so each object's tweens are kept apart. The rotation
        // takes 0.5 s, half the length of the 1 s move.
        iTween.RotateTo(this.gameObject, iTween.Hash("name", "Rotate" + GetInstanceID(),
            "rotation", orgAngle, "time", 0.5f, "easetype", iTween.EaseType.linear));

        // When the move tween completes, iTween calls MoveEnd on this same object.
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
        if (transform.childCount > 0)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
