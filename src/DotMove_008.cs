/*
 * Wanders an object inside a boundary box by moving along its local right direction and steering
 * around the axis chosen in dotAxis. Start stores the starting pose and picks a steering direction
 * at random. Each Update, unless isProcessBlock is set, probes one collider width ahead; when that
 * point leaves the boundary renderer's axis-aligned bounds the object turns by turnAngleValue,
 * otherwise it turns by a small random amount and advances. MoveOriginalPos halts this and tweens
 * the object back with iTween, restoring the starting rotation.
 */
using UnityEngine;

/// <summary>
/// Like CycleMove_008, but moves along local right and steers around a chosen axis.
/// </summary>
public class DotMove_008 : MonoBehaviour 
{
	public enum DotAxis
	{
		x,
		y,
		z,
	}
	
	public GameObject	boundary;
	
	public DotAxis		dotAxis			= DotAxis.y;
	
	public float		speed			= 1.0f;
	/// <summary>
	/// Starts true, so nothing moves until other code clears it; MoveStop sets it again.
	/// </summary>
	public bool			isProcessBlock	= true;
	public float moveAngle_Max 			= 5.0f;
	public float turnAngleValue 		= 15.0f; //Left = positive, right = negative
	
	
	protected bool			isMoving;
	protected bool 			isWaitTurning;
	protected Vector3		rotateByDegree;
	protected Vector3		forwardSeekVector;
	protected RaycastHit	hit;
	protected Vector3		orgPos;
	protected Vector3		movePos;
	protected Vector3		orgAngle;
	/// <summary>
	/// Public but overwritten by Start, so a value set in the Inspector does not carry into play.
	/// </summary>
	public bool				isTrunRight;
	protected Vector3		moveAngle;
	protected float 		moveAngleValue;

	void Start () 
	{
		orgPos 		= transform.position;
		movePos 	= transform.position;
		
		orgAngle 	= transform.rotation.eulerAngles;
		moveAngle 	= transform.rotation.eulerAngles;
		
		if (Random.Range(0, 2) == 0)
		{
			isTrunRight = true;
		}
		else
		{
			isTrunRight = false;
		}
	}
	
	void Update () 
	{
		if (isProcessBlock)
			return;

		// The probe sits one collider width ahead along local right, the direction Move travels.
		forwardSeekVector = transform.right * gameObject.GetComponent<Collider>().bounds.size.x + transform.position;
		
		if (forwardSeekVector.x < boundary.GetComponent<Renderer>().bounds.center.x - boundary.GetComponent<Renderer>().bounds.size.x / 2 || forwardSeekVector.x > boundary.GetComponent<Renderer>().bounds.center.x + boundary.GetComponent<Renderer>().bounds.size.x / 2 || forwardSeekVector.y < boundary.GetComponent<Renderer>().bounds.center.y - boundary.GetComponent<Renderer>().bounds.size.y / 2 ||  forwardSeekVector.y > boundary.GetComponent<Renderer>().bounds.center.y + boundary.GetComponent<Renderer>().bounds.size.y / 2 ||  forwardSeekVector.z < boundary.GetComponent<Renderer>().bounds.center.z - boundary.GetComponent<Renderer>().bounds.size.z / 2 || forwardSeekVector.z > boundary.GetComponent<Renderer>().bounds.center.z + boundary.GetComponent<Renderer>().bounds.size.z / 2)
		{
			Turn();
		}
		else		
		{
			Move();
		}		
	}
	
	private void Move()
	{			
		// Between 0.5 and moveAngle_Max degrees per frame, always toward the same side as turns.
		moveAngleValue = Random.Range(0.5f, moveAngle_Max);
		
		if(!isTrunRight)
		{
		
			switch (dotAxis)
			{
				case DotAxis.x:
					moveAngle.x += moveAngleValue;
					break;
				case DotAxis.y:
					moveAngle.y += moveAngleValue;
					break;
				case DotAxis.z:
					moveAngle.z += moveAngleValue;
					break;
				default:
					break;
			}
		}
		else
		{
			switch (dotAxis)
			{
				case DotAxis.x:
					moveAngle.x -= moveAngleValue;
					break;
				case DotAxis.y:
					moveAngle.y -= moveAngleValue;
					break;
				case DotAxis.z:
					moveAngle.z -= moveAngleValue;
					break;
				default:
					break;
			}
		}
		
		transform.eulerAngles = moveAngle;
		
		// smoothDeltaTime averages recent frame times, so a single slow frame does not produce a
		// visible jump.
		movePos += transform.right * (Time.smoothDeltaTime * speed);
		transform.position = movePos;
	}

	/// <summary>
	/// Example with dotAxis y, turnAngleValue 15 and isTrunRight false: moveAngle.y goes from 30 to
	/// 45 in one frame.
	/// </summary>
	private void Turn()
	{			
		if(!isTrunRight)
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
				default:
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
				default:
					break;
			}
		}

		transform.eulerAngles = moveAngle;
	}
	
	protected void MoveStop()
	{
		isProcessBlock = true;
		
		// Stops every iTween on this object, including any return tween already running.
		iTween.Stop(gameObject);
	}
	
	public void MoveOriginalPos(Vector3 pos) 
	{
		MoveStop();
		
		// Rotates back to the pose stored in Start, and MoveEnd runs by name when the move tween
		// ends.
		iTween.RotateTo( gameObject, iTween.Hash("name", "Rotate" + GetInstanceID(), "rotation", orgAngle, "time", 0.5f, "easetype", iTween.EaseType.linear) );
		iTween.MoveTo( gameObject, iTween.Hash("name", "Move" + GetInstanceID(), "position", pos, "time", 1.0f, "easetype", iTween.EaseType.linear, "oncomplete", "MoveEnd", "oncompletetarget", gameObject ) );
	}
	
	public void MoveOriginalPos() 
	{
		MoveStop();
		
		iTween.RotateTo( gameObject, iTween.Hash("name", "Rotate" + GetInstanceID(), "rotation", orgAngle, "time", 0.5f, "easetype", iTween.EaseType.linear) );
		iTween.MoveTo( gameObject, iTween.Hash("name", "Move" + GetInstanceID(), "position", orgPos, "time", 1.0f, "easetype", iTween.EaseType.linear, "oncomplete", "MoveEnd", "oncompletetarget", gameObject ) );
	}

	private void MoveEnd() 
	{
		if (transform.childCount > 0)
		{
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}
}
