/*
 * Tests Sprite and SpriteAnimation using regions, shaders and fonts made by the Program helpers
 * imported above. xUnit builds a new instance for every test, so the constructor empties the
 * shared scene before each one. The animation tests move time forward with Host.Step, so Start,
 * Update and coroutines run as they would in a frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Program;

// The engine stand-in keeps the scene in static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SpriteTests
{
    public SpriteTests()
    {
        Host.Clear();
    }

    [Fact]
    public void SpriteShowsARegionAndClearsIt()
    {
        TextureRegion region = Region("hero", 32, 48, transColor, zGreater);
        // The frame spans u 0.5 to 0.625 and v 0.25 to 0.5, so the four UVs asserted below are
        // those corners, taken bottom and top of the left edge first.
        region.ratioFrame = new Rect(0.5f, 0.25f, 0.125f, 0.25f);
        Sprite sprite = Sprite.CreateSprite(region);
        Mesh mesh = sprite.meshWrapper.mesh;

        Assert.Equal("hero", sprite.gameObject.name);
        Assert.Same(region.GetMaterial(0), sprite.renderer.sharedMaterial);
        Assert.Equal(new Vector2(32, 48), sprite.rectangle.Size);
        // Vertex 3 lands at half the 32 by 48 region size, at (16, 24).
        Assert.Equal(new Vector3(16, 24, 0), mesh.vertices[3]);
        Assert.Equal(new[] { new Vector2(0.5f, 0.25f), new Vector2(0.5f, 0.5f), new Vector2(0.625f, 0.25f), new Vector2(0.625f, 0.5f) }, mesh.uv);

        // Index 1 in the region's shader list picks zGreater.
        sprite.SetImageRegion(region, 1);
        Assert.Same(zGreater, sprite.shader);
        // With isRotated set, Refresh rewrites the UVs: uv[0] now holds (0.625, 0.25), the corner
        // that was uv[2] before.
        region.isRotated = true;
        sprite.Refresh();
        Assert.Equal(new Vector2(0.625f, 0.25f), mesh.uv[0]);

        // A null region clears the material and collapses both the size and the vertices to zero.
        sprite.SetImageRegion(null);
        Assert.Null(sprite.imageRegion);
        Assert.Null(sprite.renderer.sharedMaterial);
        Assert.Equal(Vector2.zero, sprite.rectangle.Size);
        Assert.Equal(new Vector3(0, 0, 0), mesh.vertices[3]);
    }

    [Fact]
    public void SpriteSwitchesShaders()
    {
        TextureRegion region = Region("item", 10, 10, transColor, zGreater);
        Sprite sprite = Sprite.CreateSprite(region);

        Assert.Equal(new[] { transColor, zGreater }, sprite.avaliableShaders);
        sprite.ChangeShaderTo(1);
        Assert.Same(zGreater, sprite.shader);
        // After the switch, the sprite's material is not the same object as the region's material
        // for index 1.
        Assert.NotSame(region.GetMaterial(1), sprite.renderer.sharedMaterial);
        // Switching by name returns true when the region offers that shader, and the texture stays
        // the one from material 0.
        Assert.True(sprite.ChangeShaderTo(transColor.name));
        Assert.Same(transColor, sprite.shader);
        Assert.Same(region.GetMaterial(0).mainTexture, sprite.texture);
    }

    [Fact]
    public void ShaderRules()
    {
        TextureRegion both = Region("both", 10, 10, transColor, zGreater);
        Sprite sprite = Sprite.CreateSprite(both);

        // Index 5 lies outside the two shaders, so the sprite falls back to material 0.
        sprite.SetImageRegion(both, 5);
        Assert.Same(both.GetMaterial(0), sprite.renderer.sharedMaterial);

        sprite.ChangeShaderTo(1);
        // When no index is given, a new region keeps the current shader zGreater if it offers it,
        // and falls back to transColor if it does not.
        sprite.SetImageRegion(Region("other", 10, 10, transColor, zGreater));
        Assert.Same(zGreater, sprite.shader);
        sprite.SetImageRegion(Region("plain", 10, 10, transColor));
        Assert.Same(transColor, sprite.shader);

        // ChangeShaderTo returns false for a shader the region lacks, and for any name once the
        // region is null.
        Assert.False(sprite.ChangeShaderTo(zGreater.name));
        sprite.SetImageRegionToNull();
        Assert.False(sprite.ChangeShaderTo(transColor.name));
        Assert.Null(sprite.avaliableShaders);
    }

    [Fact]
    public void InstantiateDeepGivesTheCopyItsOwnMeshes()
    {
        Sprite sprite = Sprite.CreateSprite(Region("parent", 10, 10, transColor));
        TextSprite label = new GameObject("label").AddComponent<TextSprite>();
        label.font = Font();
        label.text = "ab";
        label.transform.parent = sprite.transform;

        // The copy shares the region but owns its meshes. Resizing the copy and giving its label a
        // new text leave the original at vertex (5, 5) and at 8 vertices, four for each glyph of
        // "ab".
        Sprite copy = sprite.InstantiateDeep();
        TextSprite copyLabel = null;
        Utils.Traversal(copy.transform, t => copyLabel = t.GetComponent<TextSprite>(), false);
        copy.meshWrapper.SetSize(50, 50);
        copyLabel.text = "abc";

        Assert.Same(sprite.imageRegion, copy.imageRegion);
        Assert.Equal(new Vector3(5, 5, 0), sprite.meshWrapper.mesh.vertices[3]);
        Assert.Equal(8, label.textMesh.mesh.vertices.Length);
        Assert.Equal(12, copyLabel.textMesh.mesh.vertices.Length);
    }

    [Fact]
    public void DebugPrintLogsTheSprite()
    {
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        Sprite.CreateSprite(Region("hero", 32, 48, transColor)).DebugPrint();
        Assert.Contains("hero 32x48 shader Lantevan2D/TransColor", log.ToString());
    }

    private static SpriteAnimation Animation()
    {
        // The sprite starts on region a, the first frame of walk (a, b, c). jump holds d and e.
        Sprite sprite = Sprite.CreateSprite(Region("a", 10, 10, transColor));
        SpriteAnimation animation = sprite.gameObject.AddComponent<SpriteAnimation>();
        animation.sequences = new FrameSequences();
        animation.sequences.sequences = new[] {
            Sequence("walk", sprite.imageRegion, Region("b", 10, 10, transColor), Region("c", 10, 10, transColor)),
            Sequence("jump", Region("d", 10, 10, transColor), Region("e", 10, 10, transColor)) };
        return animation;
    }

    /// <summary>
    /// One frame, long enough for one step of an animation whose frames last 1.
    /// </summary>
    private static string Step(SpriteAnimation animation)
    {
        Host.Step(1.5f);
        return animation.sprite.imageRegion.name;
    }

    [Fact]
    public void AnimationPlaysSequences()
    {
        SpriteAnimation animation = Animation();
        animation.autoPlay = true;
        List<string> events = new List<string>();
        animation.delegateSequenceMiddle += i => events.Add("middle " + i);
        animation.delegateSequenceEnd += name => events.Add("end " + name);

        // With autoPlay on, walk runs by itself and each Step advances one frame. Middle is raised
        // with 0 and then 1, and the step that wraps from c back to a raises end with the name
        // walk.
        Assert.Equal(new[] { "b", "c", "a" }, new[] { Step(animation), Step(animation), Step(animation) });
        Assert.Equal(new[] { "middle 0", "middle 1", "end walk" }, events);

        // Play shows the sequence's first frame at once, without waiting for a Step. Stop freezes
        // it there, and Resume carries on from that frame.
        animation.Play("jump");
        Assert.Equal("d", animation.sprite.imageRegion.name);
        animation.Stop();
        Assert.Equal("d", Step(animation));
        animation.Resume();
        Assert.Equal("e", Step(animation));
        // Play with no name keeps jump as the current sequence, and the next Step shows e again.
        animation.Play();
        Assert.Equal("e", Step(animation));
        Assert.Equal("jump", animation.currentSequenceName);
    }

    [Fact]
    public void AnimationQueueRules()
    {
        SpriteAnimation animation = Animation();
        List<string> ended = new List<string>();
        animation.delegateSequenceEnd += ended.Add;
        // With nothing playing, PlayQueued starts jump at once. walk waits until jump has shown e
        // and ended, then starts at a.
        animation.PlayQueued("jump");
        Assert.Equal("d", animation.sprite.imageRegion.name);
        animation.PlayQueued("walk", 2);
        Assert.Equal("e", Step(animation));
        Assert.Equal(new[] { "a", "b" }, new[] { Step(animation), Step(animation) });
        Assert.Equal(new[] { "jump" }, ended);
        Assert.Equal("walk", animation.currentSequenceName);

        // StopQueue drops the queued walk, so jump loops: e, then d again.
        animation.Play("jump", SpriteAnimation.PlayMode.StopQueue);
        Step(animation);
        Assert.Equal("d", Step(animation));
        Assert.Equal("jump", animation.currentSequenceName);

        // The queue is cleared and a handler stops the animation on every end, so jump stops after
        // e and stays on it.
        animation.PlayQueued("walk");
        animation.ClearQueue();
        animation.delegateSequenceEnd += name => animation.Stop();
        Step(animation);
        Assert.Equal("e", Step(animation));
        Assert.False(animation.isPlaying);
    }
}
