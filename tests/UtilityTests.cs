/*
 * Checks RandomUtility.NextWeighted, the first-character string extensions and ToFakeTransform on
 * plain objects, after resetting the engine.
 */
using UnityEngine;
using Xunit;
using ZalvoTia.Utility;

public class UtilityTests
{
    public UtilityTests() { Engine.Reset(); }

    [Fact]
    public void NextWeightedDrawsByWeight()
    {
        // A fixed seed makes the 4000 draws repeatable.
        Random.InitState(7);
        var counts = new int[3];
        for (int i = 0; i < 4000; i++) counts[RandomUtility.NextWeighted(new float[] { 1, 0, 3 })]++;
        // Weight 0 is never drawn. Index 2, weighted 3, comes up about three times as often as
        // index 0, weighted 1.
        Assert.Equal(0, counts[1]);
        Assert.InRange(counts[2] / (float)counts[0], 2.5f, 3.5f);
    }

    [Fact]
    public void FirstCharChangesOnlyTheFirstCharacter()
    {
        Assert.Equal("Hello world", "hello world".FirstCharToUpper());
        Assert.Equal("aBC", "ABC".FirstCharToLower());
        // Null and empty input both give an empty string.
        Assert.Equal(string.Empty, ((string)null).FirstCharToUpper());
        Assert.Equal(string.Empty, "".FirstCharToLower());
    }

    [Fact]
    public void ToFakeTransformIsASnapshot()
    {
        var parent = new GameObject("parent").transform;
        parent.position = new Vector3(1, 2, 3);
        var child = new GameObject("child").transform;
        child.parent = parent;
        child.localPosition = new Vector3(0, 1, 0);
        child.localEulerAngles = new Vector3(0, 90, 0);
        child.localScale = new Vector3(2, 2, 2);

        var fake = child.ToFakeTransform();
        child.localPosition = Vector3.zero;

        // The world position adds the child's local (0, 1, 0) to the parent's (1, 2, 3). The later
        // change to localPosition does not show in the snapshot, and no parent is kept.
        Assert.Equal(new Vector3(1, 3, 3), fake.position);
        Assert.Equal(new Vector3(0, 1, 0), fake.localPosition);
        Assert.Equal(90f, fake.localEulerAngles.y, 3);
        Assert.Equal(new Vector3(2, 2, 2), fake.localScale);
        Assert.Null(fake.parent);
    }
}
