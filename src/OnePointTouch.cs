/*
 * Follows a single finger across frames. With a negative touchPointID, the first touch in the
 * Began phase is captured and its fingerId is written back; otherwise only the touch with that
 * fingerId is reported. When nothing matches, it returns false with phase Canceled and a zero
 * position, and the ID is left unchanged.
 */
using UnityEngine;

public sealed class OnePointTouch
{
   
        public static bool GetTouchInf(ref int touchPointID, out Vector3 touchPointPos, out TouchPhase touchPointPhase)
        {

            for (int i = 0; i < Input.touchCount; ++i)
            {

                Touch touch = Input.GetTouch(i);
                TouchPhase tpPhase = touch.phase;
                if (touchPointID < 0 && tpPhase == TouchPhase.Began)
                {
                    touchPointID = touch.fingerId;
                    touchPointPhase = tpPhase;
                    touchPointPos = touch.position;
                    return true;

                }
                else if (touchPointID == touch.fingerId)
                {
                    touchPointPos = touch.position;
                    touchPointPhase = tpPhase;
                    return true;
                }
            }
            touchPointPhase = TouchPhase.Canceled;
            touchPointPos = Vector3.zero;
            return false;

        }
	
}
