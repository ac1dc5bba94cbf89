using UnityEngine;

/// <summary>
/// Toggles the active state of each item every cycleTime seconds while running.
/// </summary>
public class FlickeringObject : MonoBehaviour {

	public GameObject[] Item;
	public float cycleTime = 0.2f;
	public int ActionCount = -1;

	private bool isActive;
	private float waitTime;

	// Use this for initialization
	void Start () {
		isActive = false;
		// An empty list falls back to this object itself.
		if(Item.Length == 0){
			Item = new GameObject[1];
			Item[0] = gameObject;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(isActive) {
			waitTime += Time.deltaTime;
			if(waitTime >= cycleTime) {
				waitTime = 0f;
				for(int i=0;i<Item.Length;i++) {
					if(Item[i].activeSelf)
						Item[i].SetActive(false);
					else
						Item[i].SetActive(true);
				}
				// ActionCount counts toggles, not full blinks; -1 or 0 keeps it going until
				// stopped. An even count ends in the start state, and the end call turns
				// everything on either way.
				if(ActionCount > 0) {
					if(--ActionCount == 0) {
						ActionEnd_Flickering();
					}
				}
			}
		}
	}

	/// <summary>
	/// Actives the start_ flickering.
	/// </summary>
	public void ActionStart_Flickering() {
		isActive = true;
	}
	
	/// <summary>
	/// Actives the end_ flickering.
	/// </summary>
	public void ActionEnd_Flickering() {
		isActive = false;
		waitTime = 0f;
		// Everything is left visible on stop, whatever the last toggle was.
		for(int i=0;i<Item.Length;i++) {
			Item[i].SetActive(true);
		}
	}
}
