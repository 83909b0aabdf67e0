/*
 * Copies a Transform's position, rotation, scale and Euler angle values into a FakeTransform, a
 * Component subclass that holds those values in plain properties named like Transform's.
 */
using UnityEngine;

namespace ZalvoTia.Utility
{
public static class TransformExtensions
{
	public static FakeTransform ToFakeTransform(this Transform transform)
	{
		var fake = new FakeTransform();
		// Only these seven values are copied; right, up, forward, parent and the other properties
		// keep their defaults.
		fake.position = transform.position;
		fake.rotation = transform.rotation;
		fake.localScale = transform.localScale;
		fake.eulerAngles = transform.eulerAngles;
		fake.localRotation = transform.localRotation;
		fake.localPosition = transform.localPosition;
		fake.localEulerAngles = transform.localEulerAngles;
		return fake;
	}
}


public class FakeTransform : Component
{
	#region Transform member 

	public new Vector3 localPosition { get; set; }
	public new Vector3 eulerAngles { get; set; }
	public new Vector3 localEulerAngles { get; set; }
	public new Vector3 right { get; set; }
	public new Vector3 up { get; set; }
	public new Vector3 forward { get; set; }
	public new Quaternion rotation { get; set; }
	public new Vector3 position { get; set; }
	public new Quaternion localRotation { get; set; }
	public new Transform parent { get; set; }
	/// <summary>
	/// Get-only properties here have no setter or initializer, so they always read their default,
	/// e.g. childCount is 0 and root is null.
	/// </summary>
	public new Matrix4x4 worldToLocalMatrix { get; }
	public new Matrix4x4 localToWorldMatrix { get; }
	public new Transform root { get; }
	public new int childCount { get; }
	public new Vector3 lossyScale { get; }
	public new bool hasChanged { get; set; }
	public new Vector3 localScale { get; set; }
	public new int hierarchyCapacity { get; set; }
	public new int hierarchyCount { get; }

	#endregion Transform member

}

}
