/*
 * Wanders an object inside a boundary box by steering around its z axis and moving along its local
 * up direction. Start stores the starting pose and picks a steering direction at random. Each
 * Update, unless isProcessBlock is set, probes one collider height ahead; it turns hard when that
 * point leaves the boundary renderer's bounds, and otherwise wobbles slightly and moves.
 * MoveOriginalPos stops all of that and tweens the object home with iTween.
 */
using UnityEngine;

public class CycleMove_008 : MonoBehaviour 
{
	protected enum AnimalAxis
	{
		x,
		y,
		z,
	}
	
	public GameObject	boundary;
	
	public bool			isTrunRight		= false;
	
	public float		speed			= 1.0f;
	public float		speedMin		= 1.0f;
	public float		speedMax		= 3.0f;
	/// <summary>
	/// Starts true, so the object stays still until other code clears it.
	/// </summary>
	public bool			isProcessBlock	= true;
	public float  		moveAngleZ_Max 	= 5.0f;
	public float		turnAngleZ 		= 10.0f; //Left = positive, right = negative
	
	protected bool			isMoving;
	protected bool 			isWaitTurning;
	protected Vector3		rotateByDegree;
	protected Vector3		forwardSeekVector;
	protected RaycastHit	hit;
	protected Vector3		orgPos;
	protected Vector3		movePos;
	protected Vector3		orgAngle;
	protected Vector3		moveAngle;
	protected float  		moveAngleZ;

	void Start () 
	{
		orgPos 				= transform.position;
		movePos 			= transform.position;
		
		orgAngle 			= transform.rotation.eulerAngles;
		moveAngle 			= transform.rotation.eulerAngles;
		
		// Random.Range with integer bounds excludes the maximum, so this is an even choice between
		// 0 and 1.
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

		forwardSeekVector = transform.up * gameObject.GetComponent<Collider>().bounds.size.y + transform.position;
		
		// Axis-aligned box test: a boundary centred at x = 0 and 4 wide accepts x from -2 to 2, so
		// a probe at 2.5 turns.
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
		// Each frame adds 0.5 to moveAngleZ_Max degrees toward the same side as turns, so the path
		// keeps curving one way rather than zig-zagging.
		moveAngleZ = Random.Range(0.5f, moveAngleZ_Max);
		
		if(!isTrunRight)
		{
			moveAngle.z += moveAngleZ;
		}
		else
		{
			moveAngle.z -= moveAngleZ;
		}
		
		transform.eulerAngles = moveAngle;
		
		// Speed is in units per second along local up, taken after the new rotation has been
		// applied.
		movePos += transform.up * (Time.deltaTime * speed);
		transform.position = movePos;
	}

	private void Turn()
	{	
		if(!isTrunRight)
		{
			moveAngle.z += turnAngleZ;
		}
		else
		{
			moveAngle.z -= turnAngleZ;
		}

		transform.eulerAngles = moveAngle;
	}
	
	protected void MoveStop()
	{
		isProcessBlock = true;
		
		iTween.Stop(gameObject);
	}
	
	public void MoveOriginalPos(Vector3 pos) 
	{
		MoveStop();
		
		iTween.RotateTo( gameObject, iTween.Hash("name", "Rotate" + GetInstanceID(), "rotation", Vector3.zero, "time", 0.5f, "easetype", iTween.EaseType.linear) );
		iTween.MoveTo( gameObject, iTween.Hash("name", "Move" + GetInstanceID(), "position", pos, "time", 1.0f, "easetype", iTween.EaseType.linear, "oncomplete", "MoveEnd", "oncompletetarget", gameObject ) );
	}
	
	public void MoveOriginalPos() 
	{
		MoveStop();
		
		iTween.RotateTo( gameObject, iTween.Hash("name", "Rotate" + GetInstanceID(), "rotation", Vector3.zero, "time", 0.5f, "easetype", iTween.EaseType.linear) );
		iTween.MoveTo( gameObject, iTween.Hash("name", "Move" + GetInstanceID(), "position", orgPos, "time", 1.0f, "easetype", iTween.EaseType.linear, "oncomplete", "MoveEnd", "oncompletetarget", gameObject ) );
	}

	/// <summary>
	/// Called by name through iTween's oncomplete once the move tween finishes, so renaming it
	/// breaks that callback; the object needs at least one child.
	/// </summary>
	private void MoveEnd() 
	{
        transform.GetChild(0).gameObject.SetActive(false);
	}
}
