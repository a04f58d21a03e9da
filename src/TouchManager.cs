/*
 * Returns one shared static TouchInfo, refreshed with the first touch on each call.
 */
using UnityEngine;

public class TouchManager
{

	private static float previousTime;
    /// <summary>
    /// Every caller gets this same instance, and with no touches its fields keep the last touch's
    /// values.
    /// </summary>
    private static readonly TouchInfo t = new TouchInfo();

    public static TouchInfo GetTouchInfo ()
    {
        t.touchCount = Input.touchCount;
            if (t.touchCount > 0)
            {
                    t.SetTouchInfo (Input.GetTouch (0));
            }
            if (Input.GetKey(KeyCode.Escape))
            {
            }
            else if (Input.GetKey(KeyCode.Home))
            {
            }
            else if (Input.GetKey(KeyCode.Menu))
            {
            }
            return t;

    }
}
