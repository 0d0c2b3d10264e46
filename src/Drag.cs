/*
 * Lets the player drag a vertical strip holding the objects Set1 to Set5 and, on release, glides
 * it to rest on one set. While the pointer is held, Update moves the object's y with it. After
 * release a small state machine runs: ROLLING picks a target through GetNearestSet, ENDING eases
 * toward it, and STOP ends the glide. The static Position keeps the strip's y across scene loads,
 * Speed exposes the last vertical pointer move, and CanTouch tells other code whether the current
 * press still counts as a tap.
 */
using UnityEngine;

[RequireComponent(typeof(MeshCollider))]

public class Drag : MonoBehaviour 
{
	int _setIndex = 0;
	public static float Speed;
	public float uperLimitY = -200;
	public float lowerLimitY = 2306;
	public static float Position = -100;
 
	Vector3 _screenPoint;
	Vector3 _offset;
	Vector3 _mouseDelta = Vector3.zero;
	Vector3 _lastMousePosition = Vector3.zero;
	Vector3 _endPosition;
	Vector3 _currPosition;
	float _length;
	int _direction;
	GameObject[] _sets = new GameObject[10];
	bool _dragging = false;
	Vector3 _startScreenPoint;
	float _fMouseOffset = 0.0f;
	float _fDeltaTime = 0.0f;

	public static bool CanTouch = true;
	
	public enum eState
	{
		ROLLING = 1,
		ENDING,
		STOP
	}
	
	eState _state;
	
	void Start()
	{
		transform.position = new Vector3(transform.position.x, Position, transform.position.z);
		
		for (int i = 0; i < 5; i++)
		{
			_sets[i] = GameObject.Find(string.Format("Set{0}", i + 1));
		}
		_mouseDelta = Vector3.zero;
		
		_state = eState.ROLLING;
	}
	
	void Update() 
	{
		if (Input.GetButtonDown("Fire1"))
		{
			CanTouch = true;
			_dragging = true;
			_screenPoint = Camera.main.WorldToScreenPoint(gameObject.transform.position);
			// The world-space gap between object and pointer is added back on each drag frame, so
			// the strip keeps its grab point instead of jumping to the pointer.
			_offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,_screenPoint.z));			
			_startScreenPoint = new Vector3(Input.mousePosition.x,Input.mousePosition.y,_screenPoint.z);
			_state = eState.ROLLING;
			
			_fDeltaTime = 0;
		}

		if (Input.GetMouseButton(0) && _dragging)
		{
			Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z);
		    Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + _offset;
			transform.position = new Vector3(transform.position.x, curPosition.y, transform.position.z);

			_fMouseOffset = Mathf.Abs(_startScreenPoint.y - curScreenPoint.y);
			_fDeltaTime += Time.deltaTime;

			// A press stops counting as a tap only once the pointer has moved more than 3 pixels
			// vertically from where it went down and more than 0.1 seconds have passed.
			if (_fMouseOffset > 3 && _fDeltaTime > 0.1)
			{
				CanTouch = false;
			}

			_state = eState.ROLLING;
		}
		else
		{
			_dragging = false;
		}
		
		if (_dragging)
		{
			_mouseDelta = Input.mousePosition - _lastMousePosition;
			_lastMousePosition = Input.mousePosition;

			if (_mouseDelta.y > 0)
			{
				_direction = 1;
			}
			else if (_mouseDelta.y < 0)
			{
				_direction = -1;
			}
			else
			{
				_direction = 0;	
			}
		}
		else
		{
			if (_state == eState.STOP && _fMouseOffset < 3)
			{
				CanTouch = true;
			}
			
			if (_state == eState.ROLLING)
			{
				CanTouch = false;

				_currPosition = transform.position;
				// The target is the negated local position of the chosen set, so a set at local y
				// 500 gives a target y of -500.
				_endPosition = -GetNearestSet().localPosition;
				
	            _length = Vector3.Distance(_currPosition, _endPosition);
				
	            _state = eState.ENDING;
			}
			else if (_state == eState.ENDING)
			{
				CanTouch = false;
				
				float speed = Time.deltaTime * 5.0f; 
				transform.position = Vector3.Lerp(transform.position, _endPosition, speed);
				// Lerp never quite closes the gap, so within half a unit the strip snaps onto the target.
				if (Mathf.Abs(transform.position.y - _endPosition.y) < 0.5f)
				{
					transform.position = _endPosition;
					_state = eState.STOP;
				}
			}
			_mouseDelta = Vector3.zero;
		}
		
		if (transform.position.y < uperLimitY)
		{
			transform.position = new Vector3(transform.position.x, uperLimitY, transform.position.z);
		}
		
		if (transform.position.y > lowerLimitY)
		{
			transform.position = new Vector3(transform.position.x, lowerLimitY, transform.position.z);
		}
		
		Position = transform.position.y; 
		// _mouseDelta is zeroed while not dragging, so Speed reads 0 after release.
		Speed = Mathf.Abs(_mouseDelta.y); 
	}
	
	/// <summary>
	/// If the last drag frame had no vertical movement, picks the set whose world position is
	/// nearest the origin. Otherwise steps _setIndex one set in that direction, clamped to 0..4, so
	/// index 4 after an upward move stays 4.
	/// </summary>
	Transform GetNearestSet()
	{
		if (_direction == 0)
		{
			float bestDist = Mathf.Infinity; 
			
			for (int i = 0; i < 5; i++)
			{
				
				Vector3 directionToTarget = _sets[i].transform.position - Vector3.zero;
				float dSqrToTarget = directionToTarget.sqrMagnitude;
				if (dSqrToTarget < bestDist)
				{
					bestDist = dSqrToTarget;	
					_setIndex = i;
				}
			}
		}
		else
		{
			_setIndex += _direction;
			if (_setIndex > 4)
				_setIndex = 4;
			if (_setIndex < 0)
				_setIndex = 0;
		}
		
		return _sets[_setIndex].transform;
	}
}
