/*
 * Keeps a depth-of-field focus distance equal to the distance between a camera and a tracked
 * object, through a post-processing volume created in Start and removed on destroy.
 */
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public class DOFTracker : MonoBehaviour
{
    public Transform trackOjbect;
    public Transform trackCamera;

    PostProcessVolume m_Volume;
    DepthOfField m_DOF;

    void Start()
    {
        // Single purpose volume
        m_DOF = ScriptableObject.CreateInstance<DepthOfField>();
        m_DOF.focusDistance.Override(1.0f);

        m_DOF.enabled.Override(true);
        // Only focus distance and enabled are overridden; aperture, focal length and kernel size
        // are left to other volumes.
        m_DOF.aperture.overrideState = false;
        m_DOF.focalLength.overrideState = false;
        m_DOF.kernelSize.overrideState = false;

        m_Volume = PostProcessManager.instance.QuickVolume(gameObject.layer, 100f, m_DOF);

    }


    void Update ()
    {
        if( trackOjbect != null && trackCamera != null)
        {
            m_DOF.focusDistance.value = Vector3.Distance(trackCamera.position, trackOjbect.position);
        }
       
    }

    void OnDestroy()
    {


        RuntimeUtilities.DestroyVolume(m_Volume, true, true);

    }
}
