/*
 * Each frame, casts a 3D physics ray from the chosen camera through every current touch and fires
 * the begin, drag or end event that matches the touch phase when the hit collider belongs here.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class SpriteTouchEventTrigger: MonoBehaviour {

	public Camera cameraToRaycast;
	private Camera _cameraToRaycast;
	
	public UnityEvent TouchBegin;
	public UnityEvent TouchDrag;
	public UnityEvent TouchEnded;

	RaycastHit2D hit;

	void Awake()
	{
		GetCamera();
	}

	void OnEnable()
	{
		GetCamera();
	}

	void GetCamera()
	{
		// An unassigned field falls back to Camera.main; this is rechecked on every enable.
		if(cameraToRaycast == null)
		{
			_cameraToRaycast = Camera.main;
		}
		else
		{
			_cameraToRaycast = cameraToRaycast;
		}
	}

	Vector2[] touchPositions = new Vector2[5];

	void Update () {

		List< Touch > touches = InputHelper.GetTouches();
		if(touches.Count > 0)
		{
			foreach(Touch touch in touches)
			{
				Ray ray = _cameraToRaycast.ScreenPointToRay(touch.position);
				RaycastHit hit;
				 
				if (Physics.Raycast(ray, out hit))
				{
					// Matching is by name, so any collider whose object shares this name also
					// fires these events.
					if(hit.collider.name == gameObject.name)
					{
						if(touch.phase == TouchPhase.Began)
						{
							TouchBegin.Invoke();
						}
						if(touch.phase == TouchPhase.Moved)
						{
							TouchDrag.Invoke();
						}
						if(touch.phase == TouchPhase.Ended)
						{
							TouchEnded.Invoke();
						}
					}
				}
			}
		}
		
		
	}
}
