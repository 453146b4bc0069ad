/*
 * Pages a target object left and right along x in steps of MoveSpace, with the right-hand limit
 * set in Start from the target's child count.
 */
using UnityEngine;

public class Scroll : MonoBehaviour {

	[SerializeField]
	private GameObject target;

    public float MoveLimitMax; 
    public float MoveLimitMin;

    public float MoveSpace = 325;
	
	void Start () {
        int count = target.transform.childCount;

        // With 4 children and a step of 325 the limit is -1300, so positions 0, -325, -650 and
        // -975 are reachable, one per child.
        MoveLimitMax = -count* MoveSpace;

	}
	

    public void moveRight()
    {

        float movePosition = target.transform.localPosition.x - MoveSpace;

        if (movePosition > MoveLimitMax)
        {
            // Setting the position this way also resets y and z to zero.
            target.transform.localPosition = new Vector3(movePosition, 0, 0);
        }

        else
        {
            Debug.LogError("到头了_right");
        }
    }

    public void moveLeft()
    {
        // Moving left is refused only when x is exactly 0, the starting page.
        if (target.transform.localPosition.x == 0)
        {
            Debug.LogError("到头了_left");
        }
        else
        {
            float movePosition = target.transform.localPosition.x + MoveSpace;
            target.transform.localPosition = new Vector3(movePosition, 0, 0);
        }
    }
}
