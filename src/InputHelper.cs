/*
 * Copies the platform's current touches into one shared static list so callers can read the count,
 * the whole list, or a single touch by finger id.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputHelper: MonoBehaviour
{
	private static TouchCreator lastFakeTouch;

	public static int touchCount
	{
		get
		{
			GetTouches();
			return _touchCount;
		}
	}
	
	static int             _touchCount = -1;
	static List< Touch > touches    = new List< Touch >();

	/// <summary>
	/// The same list instance is returned on every call and is refilled by the next call.
	/// </summary>
	public static List< Touch > GetTouches()
	{
		touches.Clear();
		touches.AddRange( Input.touches );
		_touchCount = touches.Count;
		return touches;
	}

	public static Touch GetTouch( int fingerId )
	{
		GetTouches();
		
		for( int i = 0 ; i < touches.Count ; i++ )
		{
			if( touches[ i ].fingerId == fingerId )
				return touches[ i ];
		}
		
		// When no touch has this fingerId, a default Touch is returned.
		return new Touch();
	}

	private void LateUpdate()
	{
		_touchCount = -1;
	}
}
