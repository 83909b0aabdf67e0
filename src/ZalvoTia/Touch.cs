using UnityEngine;
using ZalvoTia.Utility;

namespace ZalvoTia {
// Touchable class, all touchables must inherit from this class
public abstract class Touchable: MonoBehaviour {
	// Define your touch behaviour below

	public virtual void OnMouseOver() {}
	public virtual void OnMouseDown() {}
	public virtual void OnMouseUp() {}
	public virtual void OnMouseLeave() {}

	// Triggered (if implemented) when you are rubbing the collider
	public virtual void OnRubbed(Vector3 speed) {}
}

// TouchableRelayble class, all relay targets must inherit from this class
public abstract class TouchableRelayble: MonoBehaviour {
	// Define your touch behaviour below

	public virtual void OnMouseOver(GameObject sender) {}
	public virtual void OnMouseDown(GameObject sender) {}
	public virtual void OnMouseUp(GameObject sender) {}
	public virtual void OnMouseLeave(GameObject sender) {}

	// Triggered (if implemented) when you are rubbing the collider
	public virtual void OnRubbed(GameObject sender, Vector3 speed) {}
}


// THE TOUCH MANAGER shoots the rays and triggers the touch events
public class TouchManager:MonoBehaviour {


	public LayerMask InteractiveLayers;

	Touchable lastTouchable = null;
	
	Vector3 lastPosition;

	/// <summary>
	/// One queue shared by every touchable hit; it is cleared on each press.
	/// </summary>
	Vector3Queue queue = new Vector3Queue(20);
    Vector3Queue[] queues = new Vector3Queue[8];

	Camera cam;

    private void Start()
    {
		for (var i = 0; i < queues.Length; i++)
		{
			queues[i] = new Vector3Queue(20);
		}
    }

    void Update ()
	{
        cam = FindCamera();

		Ray ray = cam.ScreenPointToRay(Input.mousePosition);
		
		// Trigger colliders on InteractiveLayers count too, and every object hit gets the events,
		// not just the nearest.
		RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity, InteractiveLayers, QueryTriggerInteraction.Collide);
		foreach (RaycastHit hit in hits)
		{
			Touchable t = hit.transform.gameObject.GetComponent<Touchable>();
			if (t!=null && t.isActiveAndEnabled)
			{
				t.OnMouseOver();
				
				// Release is sent before press when both happen in the same frame.
				if ( Input.GetMouseButtonUp(0) )
				{
					t.OnMouseUp();
				}
				if ( Input.GetMouseButtonDown(0) )
				{
					t.OnMouseDown();

					queue.Clear();
					lastPosition = Input.mousePosition;
				}

				// Delta as a fraction of the screen, last minus current. 192 px on a 1920 px wide
				// screen gives 0.1.
				var tempPos = lastPosition - Input.mousePosition;
				tempPos.x = tempPos.x / Screen.width;
				tempPos.y = tempPos.y / Screen.height;
				tempPos.z = 0;
				queue.Add(tempPos);

				lastPosition = Input.mousePosition;
				
				lastTouchable = t;
				
				if( Input.GetMouseButton(0) ) {
					// Average per-frame delta divided by frame time gives screen fractions per
					// second. 0.01 per frame at 60 fps gives 0.6.
					t.OnRubbed(queue.Average() * (1/Time.deltaTime));
				}
			}
		}
		
		// Leave fires only when nothing at all is hit, and only to the last touchable handled.
		if(hits.Length == 0 && lastTouchable != null)
		{
			lastTouchable.OnMouseLeave();
			lastTouchable = null;
		}
	}

	private Camera FindCamera()
	{
		// Keeps the cached camera while it is enabled, then tries this object's Camera, then
		// Camera.main.
		if ( cam && cam.enabled) return cam;

		if (GetComponent<Camera>()){
			return GetComponent<Camera>();
		}

        return Camera.main;		
	}
}



// THE RELAY redirect the touch to a desired class
public class TouchRelay:Touchable {
	
	public TouchableRelayble target;

	/// <summary>
	/// Searches at most the parent and grandparent. While target stays null, every relayed event
	/// does nothing.
	/// </summary>
	private void Start()
	{
		if(!target)
		{
			// Lost Referece, automatically find new
			Transform Grandma = transform.parent;
			for(int i=0;i<2 && Grandma != null;i++)
			{
				target = Grandma.GetComponent<TouchableRelayble>();
				if(target == null)
				{
					Grandma = Grandma.parent;
					if(Grandma == null)
						break;	// STOP LOOKING
				}
				else
				{
					break;	// FOUND SOME TOUCHABLE
				}
			}
		}
	}
	
	public override void OnMouseOver() {
		if(target!=null)
			target.OnMouseOver(gameObject); 
	}
	
		public override void OnMouseDown() {
		if(target!=null)
			target.OnMouseDown(gameObject); 
	}
	
		public override void OnMouseUp() {
		if(target!=null)
			target.OnMouseUp(gameObject); 
	}
	
		public override void OnMouseLeave() {
		if(target!=null)
			target.OnMouseLeave(gameObject); 
	}

	public override void OnRubbed(Vector3 speed) {
		if(target!=null)
			target.OnRubbed(gameObject, speed);
	}
}
}
