/*
 * Hides every item at Start. When ActionStartMove runs, it shows them all and tweens each item to
 * the matching movePoint, staggering the starts by moveTime_delayGap per index. Only the last
 * item's tween reports completion, to EndMoveItems.
 */
using UnityEngine;

public class MoveToItems : MonoBehaviour
{
    public GameObject[] Items;
    public Transform[] items_movePoint;

    public AudioSource sndMove;

    public float moveTime = 0.5f;
    public float moveTime_delayGap = 0.05f;

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < Items.Length; i++)
        {
            Items[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void ActionStartMove()
    {
        // Returns early when either array is empty. Otherwise items_movePoint needs at least as
        // many entries as Items.
        if(Items.Length == 0 || items_movePoint.Length == 0)
        {
            Debug.Log(" MoveToItems :: Items are Null.................");
            return;
        }


        if (sndMove != null)
        {
            sndMove.PlayOneShot(sndMove.clip);
        }

        for(int i=0; i<Items.Length; i++)
        {
            Items[i].SetActive(true);

            // Delays grow with the index: with a 0.05 s gap, the fourth item starts at 0.15 s. All
            // moves take the same time, so the last one to start also finishes last and marks the
            // end of the whole move.
            if (i < (Items.Length - 1))
            {
                iTween.MoveTo(Items[i], iTween.Hash(
                "position", items_movePoint[i].position,
                "time", moveTime,
                "delay", moveTime_delayGap * i,
                "easetype", iTween.EaseType.linear));
            }
            else
            {
                iTween.MoveTo(Items[i], iTween.Hash(
                "position", items_movePoint[i].position,
                "time", moveTime,
                "delay", moveTime_delayGap * i,
                "easetype", iTween.EaseType.linear,
                "oncomplete", "EndMoveItems",
                "oncompletetarget", gameObject));
            }
        }
    }

    private void EndMoveItems()
    {
        Debug.Log("MoveToItems :: EndMoveItems.................");
    }
}
