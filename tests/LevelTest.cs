/*
 * Shared base for the level tests: a fresh Level for each test, shortcuts to the current player's
 * parts, a frame runner and a position check.
 */
using UnityEngine;
using Xunit;

/// <summary>Each test builds the example's level afresh and runs its frames.</summary>
public abstract class LevelTest
{
    protected readonly Level level = new Level();

    protected static GameObject player => Level.player;
    protected static CharcterMovement move => player.GetComponent<CharcterMovement>();
    protected static Rigidbody2D body => player.GetComponent<Rigidbody2D>();
    protected static Animator anim => player.GetComponent<Animator>();

    protected static void Run(int frames, params KeyCode[] held)
    {
        for (int i = 0; i < frames; i++) Engine.RunFrame(held);
    }

    /// <summary>
    /// x and y are compared by distance and z on its own, each within 0.01.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True(Vector2.Distance(expected, actual) < 0.01f && System.Math.Abs(expected.z - actual.z) < 0.01f, $"{actual} is not {expected}");

    protected static void Place(float x, float y) => player.transform.position = new Vector3(x, y, 0);
}
