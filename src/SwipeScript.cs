/*
 * Detects quick single-direction swipes from touch input and prints RIGHT, LEFT, UP or DOWN. A
 * touch counts only if it ends within 0.5 seconds of its start and more than 50 screen pixels away
 * from where it began.
 */
using UnityEngine;

 
public class SwipeScript : MonoBehaviour {
 
    /// <summary>
    /// These start values are shared by every touch, so a second finger going down restarts the
    /// timing and start point for whichever finger lifts next.
    /// </summary>
    private Vector2 fingerStartPos = Vector2.zero;
 
    private bool isSwipe = false;
    private float fingerStartTime = 0.0f;
 
    private float minSwipeDist = 50.0f;
    private float maxSwipeTime = 0.5f;
 
     
    void Update () {
        if (Input.touchCount > 0) {
            foreach (Touch touch in Input.touches) {
                switch (touch.phase) {
                    case TouchPhase.Began :
                        isSwipe = true;
                        fingerStartTime = Time.time;
                        fingerStartPos = touch.position;
                        break;
                         
                    // Moved and Stationary phases are not handled, so only the start and end
                    // points matter, not the path between them.
                    case TouchPhase.Canceled :                      
                        isSwipe = false;
                        break;
                             
                    case TouchPhase.Ended :
                             
                        float gestureTime = Time.time - fingerStartTime;
                        float gestureDist = (touch.position - fingerStartPos).magnitude;
                         
                        if (isSwipe && gestureTime < maxSwipeTime && gestureDist > minSwipeDist){
                            Vector2 direction = touch.position - fingerStartPos;
                            Vector2 swipeType = Vector2.zero;
                             
                            // The larger axis decides the direction, and a tie goes vertical. A
                            // touch from (100,100) to (180,130) travels about 85 pixels and reads
                            // as RIGHT. Only one component of swipeType is ever nonzero, so
                            // exactly one word is printed.
                            if(Mathf.Abs(direction.x) > Mathf.Abs(direction.y)){
                                swipeType = Vector2.right * Mathf.Sign(direction.x);
                            }else{
                                swipeType = Vector2.up * Mathf.Sign(direction.y);
                            }
                             
                            if(swipeType.x != 0.0f){
                                if(swipeType.x > 0.0f){
                                	print ("RIGHT");
                                }else{
                                    print ("LEFT");
                                }   
                            }
                             
                            if(swipeType.y != 0.0f){
                                if(swipeType.y > 0.0f){
                                    print ("UP");
                                }else{
                                    print ("DOWN");
                                }   
                            }                           
                        }
                             
                        break;
                }
            }
        }
    }
}
