/*
 * Turns the first finger's movement into swipe, tap and double-tap input, and raises begin, moved,
 * ended and swipe events for listeners. Swipes are judged from two windows of movement deltas: a
 * fast one averaged over 3 moved frames and a slow one summed over 10 frames and divided by 3.
 * After one swipe fires, tracking stops until the touch ends. Taps and double taps are latched
 * flags that are cleared when read. A single instance is kept, created on first access to Instance
 * if none exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputManager : MonoBehaviour
{
	public enum Swipe
	{
		None,
		Up,
		Left,
		Down,
		Right
	}
	
	private const float DefaultXSwipeDelta = 15f;
	private const float DefaultYSwipeDelta = 19f;
	
	private const float DeadZone = 0f;
	private const float TargetDPI = 400f;
	
	public Camera hudCamera;
	
	private float updateCount;
	/// <summary>
	/// Counts frames in the slow window. It is reset to 0 when each touch begins.
	/// </summary>
	private float slowUpdateCount = 10f;
	
	private static InputManager _Instance;
	
	private float MinXSwipeDelta = 15f;
	private float MinYSwipeDelta = 19f;
	
	//Store the last values for the delta
	private float timeSinceSwipe;
	
	//Store time stamps for the tap
	private float fingerDownStart;
	
	//Limit the amount of tapping
	private float tapTimeout = 0.2f;
	
	
	private Vector2 m_PositionTrack = new Vector2();
	private Vector2 m_PositionTrack_Slow = new Vector2();
	/// <summary>
	/// Stays true until a swipe has fired for the current touch, and is set back by ResetTracking
	/// when the touch ends.
	/// </summary>
	private bool m_Tracking = true;
	
	//Input manager is used to track touches for different screens and locations
	public event TouchBeginEventHandler TouchBegin;

	public event TouchMovedEventHandler TouchMoved;
	
	public event TouchEndedEventHandler TouchEnded;
	
	public event TouchSwipeEventHandler TouchSwipe;
	
	private Vector2 prevTouch;
	private Vector2 currentTouch;
	
	//Tapping
	private bool tapped;
	
	//Double tapping
	private bool m_HasDoubleTapped;
	/// <summary>
	/// Once a double tap is flagged, this blocks another one for 0.5 seconds.
	/// </summary>
	private float m_DoubleTapCountdown;
	
	//Debug
	private List<GameObject> touchDebugs = new List<GameObject>();
	
	//We don't support multi-touch due to the nature of the controls so we say
	//that the first finger down is the first finger and track that til it is removed
	private int m_FirstTouchIndex;
	
	//Setup events
	public virtual void OnTouchBegin (Touch t)
	{
		if (TouchBegin != null)
		{
			TouchBegin(this,t);
		}
	}	
	
	public virtual void OnTouchMoved (Touch t)
	{
		if (TouchMoved != null)
		{
			TouchMoved(this,t);
		}
	}
	
	public virtual void OnTouchEnded (Touch t)
	{
		if (TouchEnded != null)
		{
			TouchEnded(this,t);
		}
	}
	
	public virtual void OnTouchSwipe (Swipe s)
	{
		if (TouchSwipe != null)
		{
			TouchSwipe(this,s);
		}
	}
	
	public static InputManager Instance
	{
		get 
		{ 
			if (_Instance == null)
			{
				//Instantiated the first time it is accessed
				_Instance = new GameObject().AddComponent<InputManager>();
				_Instance.gameObject.name = "Input Manager";
			}
			return _Instance;
		}
	}
	
    void Awake ()
    {
 		if (_Instance != null) //Only one instance
		{
			// A second manager removes its whole GameObject, so the first instance keeps receiving
			// input.
			DestroyImmediate (gameObject);
			return;
		}
		
		_Instance = this;
    }
	

	void Start ()
	{
		//Dynamically change the thresholds based on screen dpi (dpi/400 is our base)
		float ratio = Screen.dpi > 0 ? Screen.dpi / TargetDPI : 1f;
		
		// At 320 dpi the ratio is 0.8, which gives thresholds of 12 and 15.2 pixels. When
		// Screen.dpi reports 0, the defaults of 15 and 19 stay.
		MinXSwipeDelta = DefaultXSwipeDelta * ratio;
		MinYSwipeDelta = DefaultYSwipeDelta * ratio;
	}
    
	void DebugPoint(Vector3 currentTouch, Color colour)
	{
	}
	
	void Update ()
	{
		if(m_DoubleTapCountdown > 0)
			m_DoubleTapCountdown -= Time.deltaTime;
		
		if(Input.touchCount > 0)
		{
			// The tracked finger is whichever touch Unity lists first this frame. Because of that,
			// the GetTouch(0) positions read below belong to the same finger as t.
			m_FirstTouchIndex = Input.GetTouch(0).fingerId;
		}
		foreach (Touch t in Input.touches)
		{
			if(t.fingerId != m_FirstTouchIndex)
				continue;
			
			if(m_DoubleTapCountdown <= 0 && t.tapCount >= 2)
			{
				m_HasDoubleTapped = true;
				m_DoubleTapCountdown = 0.5f;
			}
		
			if (t.phase == TouchPhase.Began)
			{
				fingerDownStart = Time.time;
				tapped = false;
				
				prevTouch = Input.GetTouch(0).position;
				currentTouch = Input.GetTouch(0).position;

				OnTouchBegin(t);

				//DEBUG
				for (int i = 0; i < touchDebugs.Count; i++) 
				{
					Destroy(touchDebugs[i]);
				}
				touchDebugs.Clear();
				
				updateCount = 0f;
				slowUpdateCount = 0f;
				
				m_PositionTrack = Vector2.zero;
                m_PositionTrack_Slow = Vector2.zero;
			}
			else if(t.phase == TouchPhase.Moved)
			{
				OnTouchMoved(t);

				currentTouch = Input.GetTouch(0).position;

				//After delay we only care about the direction
				if(updateCount < 3)
				{
					updateCount++;
					// The fast window accumulates the first 3 moved deltas. When tracking has
					// stopped, updateCount stays at 3 and no more is added.
					m_PositionTrack += (currentTouch - prevTouch);
				}
				if(slowUpdateCount < 10)
				{
					slowUpdateCount+=1f;
					m_PositionTrack_Slow += (currentTouch - prevTouch);
				}

				prevTouch = Input.GetTouch(0).position;

				if (m_Tracking)
				{
					if (updateCount >= 3)
					{
						// Example: x deltas of 20, 20 and 20 average to 20, which exceeds 15 and
						// gives Right. Deltas of 10, 12 and 14 average to 12, which gives None.
						m_PositionTrack = m_PositionTrack / updateCount;
						updateCount = 0;

						Swipe s = DetectSwipe(m_PositionTrack);
						
						if (s != Swipe.None)
						{
							OnTouchSwipe(s);
							m_Tracking = false;
						}
						
						//Reset timestep
						m_PositionTrack = Vector2.zero;
                    }
                    else if (slowUpdateCount >= 10f)
                    {
                        m_PositionTrack_Slow /= 3f;
                        slowUpdateCount = 0;

                        Swipe s = DetectSwipe(m_PositionTrack_Slow);

                        if (s != Swipe.None)
                        {
                            OnTouchSwipe(s);
                            m_Tracking = false;
                        }

                        //Reset timestep
                        m_PositionTrack_Slow = Vector2.zero;
                    }
					
				}
			}
			else if(t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
			{
				OnTouchEnded(t);
				
				//Determine direction
				
				if (m_Tracking)
				{
					// This averages any partial fast window. When updateCount is 0 the track was
					// just reset and stays zero, which yields None.
					if (updateCount > 0) 
					{
						m_PositionTrack = m_PositionTrack / updateCount;
					}
					
					Swipe s = DetectSwipe(m_PositionTrack);
					if (s != Swipe.None)
					{
						OnTouchSwipe(s);
					}

					if(s == Swipe.None)
					{
						// It counts as a tap only during unpaused play with no cutscene and a
						// touch shorter than 0.2 seconds. Otherwise listeners receive a swipe
						// event carrying Swipe.None.
						if(GameData.GameState == GameState.Playing && !GameData.IsPaused && !GameData.IsCutscenePlaying &&  Time.time - fingerDownStart < tapTimeout)
						{
							tapped = true;
						}
						else
						{
							tapped = false;
							
							OnTouchSwipe(s);
						}
					}
				}
				
				//Reset variables for next run
				ResetTracking();
				timeSinceSwipe = 0;
			}
		}
	}
	
	public bool HasDoubleTapped()
	{
		// Reading clears the flag, so each double tap is reported to only the first caller.
		bool val = m_HasDoubleTapped;
		m_HasDoubleTapped = false;
		return val;
	}
	
	private void ResetTracking()
	{
		m_Tracking = true;
		// The slow track and the counters are left alone here and reset at the next touch begin.
		m_PositionTrack = new Vector2();
	}
	
	public bool HasTapped()
	{
		bool val = tapped;
		tapped = false;
		return val;
	}
	
	private Swipe DetectSwipe(Vector2 swipePositionData)
	{
		//Set directions
		int x = (int)Mathf.Abs(swipePositionData.x);
		// Truncation matters: a delta of 15.9 becomes 15, which does not exceed 15.
		int y = (int)Mathf.Abs(swipePositionData.y);
        
        // Ties where x equals y fall to the vertical branch.
        if (x > y) // If x is dominant
        {
            if (x > MinXSwipeDelta)
            {
                if (swipePositionData.x > 0)
                {
                    return Swipe.Right;
                }
                else
                {
                    return Swipe.Left;
                }
            }
        }
        else
        {
            if (y > MinYSwipeDelta)
            {
                if (swipePositionData.y > 0)
                {
                    return Swipe.Up;
                }
                else
                {
                    return Swipe.Down;
                }
            }
        }
		
        // No swipe detected
		return Swipe.None;
    }
}
