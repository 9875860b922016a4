using UnityEngine;

namespace MyTouch
{
	/// <summary>
	/// Reports taps and double taps of the first touch to the OnInit handler; a single tap fires
	/// only after 0.25 seconds without a second one.
	/// </summary>
	public class TouchEventTrigger : MonoBehaviour 
	{
		private Vector2 mTouchStartPos;
		private bool mTouchMoved;
		private float mTimeElapsed;
		
		private bool mTapped;
		private float mTimeElapsedSinceTap;
		

		private int touchCount = 0;
		private Vector2 touchPos;
		private ITapEventHandler touchHandler;
		
		
		private string currentState = "Null";
		
		public void OnInit(ITapEventHandler _touchHandler)
		{
			touchHandler = _touchHandler;
		}
		
		void Update()
		{
			if (Input.touchCount > 0)
			{
				touchCount = Input.touchCount;
				Touch finger = Input.touches[0];
				if (finger.phase == TouchPhase.Began)
				{
					mTouchStartPos    = finger.position;
					mTouchMoved       = false;
					mTimeElapsed      = 0.0f;
					currentState = "TouchPhase.Began";
				}
				else
				{
					// Presses held 1 second or longer never count as taps.
					mTimeElapsed += Time.deltaTime;
				}
				
				if (finger.phase == TouchPhase.Moved)
				{
					// Moving over 40 pixels marks a drag, whose end is ignored.
					if (Vector2.Distance(mTouchStartPos, finger.position) > 40)
					{
						mTouchMoved = true;
						currentState = "Moving";
					}
				}
				else if (finger.phase == TouchPhase.Ended && !mTouchMoved && mTimeElapsed < 1.0)
				{
					// A second short press while a tap is pending fires a double tap at the first
					// tap's position.
					if (mTapped)
					{
						HandleDoubleTap(touchPos);
						mTapped = false;
					}
					else
					{
						mTapped = true;
						mTimeElapsedSinceTap = 0.0f;
						touchPos = finger.position;
					}
				}
			}
			
			if (mTapped)
			{
				if (mTimeElapsedSinceTap >= 0.25f)
				{
					// Handle the tap
					HandleTap(touchPos);
					mTapped = false;
				}
				else
				{
					// This timer runs each frame, with or without a touch, until 0.25 seconds
					// pass.
					mTimeElapsedSinceTap += Time.deltaTime;
				}
			}
			
			if (Application.platform == RuntimePlatform.OSXEditor)
			{
				// In the macOS editor, Control or D with a right click fires a tap or double tap
				// at the mouse position.
				if (Input.GetKey(KeyCode.LeftControl) && Input.GetMouseButtonDown(1))
				{
					HandleTap(Input.mousePosition);
				}
				if (Input.GetKey(KeyCode.D) && Input.GetMouseButtonDown(1))
				{
					HandleDoubleTap(Input.mousePosition);
				}
				
				
			}
		}
		
		private void HandleTap(Vector3 pos)
		{
			// Without a handler, events are dropped.
			if (touchHandler != null)
				touchHandler.OnTap(pos);
		}
		
		private void HandleDoubleTap(Vector3 pos)
		{
			if (touchHandler != null)
				touchHandler.OnDoubleTap(pos);
		}
	}
}
