/*
 * Holds copied fields of one touch, filled either from a Unity Touch or from mouse-style values,
 * so input reads through one object.
 */
using UnityEngine;

public class TouchInfo
{
        public int touchCount;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
        public int tapCount;
        
        /// <summary>
        /// touchCount is not set here; the caller fills it from Input.touchCount.
        /// </summary>
        internal void SetTouchInfo (Touch touch)
        {
            deltaPosition = touch.deltaPosition;
            deltaTime = touch.deltaTime;
            fingerId = touch.fingerId;
            phase = touch.phase;
            position = touch.position;
            tapCount = touch.tapCount;
        }
        
        internal void SetMouseInfo (TouchPhase phase, int tapCount, Vector3 position, float deltaTime)
        {
            this.phase = phase;            
            // The Vector3 converts implicitly to Vector2, dropping z.
            this.position = position;
            this.deltaTime = deltaTime;
            this.touchCount = tapCount;
        }

    
}
