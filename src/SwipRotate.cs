using UnityEngine;

public class SwipRotate : MonoBehaviour {
    public float minSwipeDistY;
    public float minSwipeDistX;

    private Vector2 startPos;

	
	// Use this for initialization
	void Start () {
	
    }
	
	// Update is called once per frame
	void Update () {

        // This moves 0.1 units along local up every frame, touch or not, so speed depends on frame
        // rate.
        this.transform.Translate(Vector2.up * 0.1f);
        if ( Input.touchCount > 0)
        {
            // Only the first touch is read.
            Touch t = Input.touches[0];
            Ray ray = camera.ScreenPointToRay(t.position);

            // Every object under the finger is logged on each frame the touch lasts.
            foreach( RaycastHit hitObj in Physics.RaycastAll(ray)){
                print("touching object name=" +hitObj.transform.name);
            }

            switch (t.phase)
            {
                case TouchPhase.Began:
                    startPos = t.position;
                    break;
                case TouchPhase.Ended:
                    // Only the vertical gap counts here, as an absolute distance.
                    float swipeDist = (new Vector3(0, t.position.y, 0) - new Vector3 (0, startPos.y, 0)).magnitude;
                    if (swipeDist > minSwipeDistY)
                    {
                        // Sign returns 1 for zero, but the distance check above already rules out
                        // zero.
                        float swipeValue = Mathf.Sign(t.position.y - startPos.y);
                        if (swipeValue > 0)
                        {
                            // Each rotation is 45 degrees about the local back axis, the other way
                            // for the opposite swipe.
                            this.transform.Rotate(Vector3.back * 45);

                        } else if (swipeValue < 0){
                            this.transform.Rotate(Vector3.forward * 45);
                        }
                    }
                    // The horizontal check is independent, so a diagonal swipe past both
                    // thresholds rotates twice: 90 degrees in total, or none when the two turn
                    // opposite ways.
                    float swipeDistX = (new Vector3(t.position.x, 0, 0) - new Vector3(startPos.x, 0, 0)).magnitude;
                    if (swipeDistX > minSwipeDistX)
                    {
                        float swipeValue = Mathf.Sign(t.position.x - startPos.x);
                        if (swipeValue > 0)
                        {
                            this.transform.Rotate(Vector3.back * 45);

                        } else if (swipeValue < 0){
                            this.transform.Rotate(Vector3.forward * 45);
                        }
                    }
                    break;
            }
        }
	}
}
