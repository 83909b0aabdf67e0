/*
 * Spawns up to number copies of prototype as children of this object, at most one every interval
 * seconds, each scaled by a random factor between minScale and maxScale.
 */
using UnityEngine;
 
public class SpottiesTextureSpawner:MonoBehaviour
{
    public Transform prototype;
    private int count;
    public int number = 100;
    public float interval = .25f;

    public float minScale = 0.5f;
    public float maxScale = 2f;
    private float lastTime;
    void Start()
    {
    }

    void Update()
    {
        if (prototype != null && count < number && Time.time >= lastTime + interval)
        {
            Transform child = Instantiate(prototype, transform.position, Quaternion.identity);
            child.parent = transform;
            child.localScale *= Random.Range(minScale, maxScale);
            count++;
            lastTime = Time.time;
        }
    }
}
