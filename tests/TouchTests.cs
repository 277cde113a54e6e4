/*
 * Tests how touches reach TouchableObject, how UIContainer clips them, and how UIPortraitList lays
 * out, measures and scrolls by drag. Touchables log each event to a shared list, and touches are
 * fed frame by frame through Host.Step. A list here is 100 by 100 with items spaced 30 apart, so
 * five items overflow it by 50.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Program;

public class TouchTests
{
    private readonly List<string> _log = new List<string>();

    public TouchTests()
    {
        Host.Clear();
    }

    /// <summary>
    /// A touchable object 10 by 10 that logs what it is handed.
    /// </summary>
    private TouchableObject Touchable(string name, float x, float z, bool keep = false)
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, 0, z);
        TouchableObject touchable = o.AddComponent<TouchableObject>();
        touchable.rectangle.Size = new Vector2(10, 10);
        // The down handler returns keep, which decides whether the touch also reaches the objects
        // behind this one.
        touchable.SetDownEvent(() => { _log.Add(name + " down"); return keep; });
        touchable.SetMoveEvent(w => _log.Add(name + " move " + w.deltaPosition.y + " from " + w.downPosition.y));
        touchable.SetUpEvent(() => _log.Add(name + " up"));
        touchable.SetClickEvent(() => _log.Add(name + " click"));
        return touchable;
    }

    [Fact]
    public void TouchesGoToTheObjectsUnderThem()
    {
        // back sits at z 1 behind front at z 0, and both cover the point (1, 1). aside, at x 30,
        // is never hit.
        Touchable("back", 0, 1);
        Touchable("front", 0, 0);
        Touchable("aside", 30, 0);
        Host.Step(0.1f, Touch(TouchPhase.Began, 1, 1));
        Host.Step(0.1f, Touch(TouchPhase.Moved, 1, 3, 2));
        Host.Step(0.1f, Touch(TouchPhase.Ended, 1, 3));
        Host.Step(0.1f, Touch(TouchPhase.Began, 1, 1));
        Host.Step(0.1f, Touch(TouchPhase.Ended, 20, 0));

        // With keep false, both objects get every phase, front first. Releasing at (1, 3) gives up
        // and click, while releasing at (20, 0), outside them, gives up only.
        Assert.Equal(new[] { "front down", "back down", "front move 2 from 1", "back move 2 from 1",
            "front up", "front click", "back up", "back click", "front down", "back down", "front up", "back up" }, _log);
    }

    [Fact]
    public void TouchRules()
    {
        TouchableObject back = Touchable("back", 0, 1);
        TouchableObject front = Touchable("front", 0, 0, true);
        // front keeps the touch, so back hears nothing.
        Tap(Vector2.zero);
        Assert.Equal(new[] { "front down", "front up", "front click" }, _log);

        _log.Clear();
        // The clip spans x -5 to 0. A tap at x 2 misses front and reaches back, and a cancelled
        // touch at x -2 gives front up without click.
        front.EnableClipBoundsAndSetTo(new Rect(-5, -5, 5, 10));
        Tap(new Vector2(2, 0));
        Host.Step(0.1f, Touch(TouchPhase.Began, -2, 0));
        Host.Step(0.1f, Touch(TouchPhase.Canceled, -2, 0));
        Assert.Equal(new[] { "back down", "back up", "back click", "front down", "front up" }, _log);
    }

    [Fact]
    public void ContainerHoldsItems()
    {
        UIContainer container = new GameObject("box").AddComponent<UIContainer>();
        container.rectangle.Size = new Vector2(100, 100);
        container.delegateOnChildAdded += o => _log.Add("+" + o.name);
        container.delegateOnChildRemoved += o => _log.Add("-" + o.name);
        // a stands at x 60, outside the box while the box sits at the origin, so the first tap
        // reaches nothing.
        GameObject a = Touchable("a", 60, 0).gameObject, b = new GameObject("b"), c = new GameObject("c");

        container.AddItem(a);
        container.AddItem(c);
        // Inserting b at index 1 gives a, b, c. Replacing index 2 removes c before adding d, as
        // the log shows.
        container.AddItem(b, 1);
        container.ReplaceItem(new GameObject("d"), 2);
        Assert.Equal(new[] { "a", "b", "d" }, new[] { container[0].name, container[1].name, container[2].name });
        Tap(new Vector2(60, 0));
        // Moving the box over a changes nothing until UpdateChildrensTouchClipBounds runs. Once a
        // is removed, the clip no longer applies, so the last tap reaches it even with the box
        // back at the origin.
        container.transform.position = new Vector3(60, 0, 0);
        container.UpdateChildrensTouchClipBounds();
        Tap(new Vector2(60, 0));
        container.transform.position = new Vector3(0, 0, 0);
        container.RemoveItem(1);
        container.RemoveItem(a);
        Tap(new Vector2(60, 0));
        container.RemoveAll();

        Assert.Equal(0, container.Count);
        Assert.Equal(new[] { "+a", "+c", "+b", "-c", "+d", "a down", "a up", "a click", "-b", "-a",
            "a down", "a up", "a click", "-d" }, _log);
    }

    [Fact]
    public void ClipSwitchesItemShadersAndMasksTheList()
    {
        UIPortraitList list = List();
        Sprite item = Sprite.CreateSprite(Region("item", 100, 30, transColor, zGreater));
        // Adding an item to the list switches it to zGreater when the item offers it, and removing
        // it restores transColor.
        AddItem(list, item.gameObject);
        Assert.Same(zGreater, item.shader);
        list.container.RemoveItem(item.gameObject);
        Assert.Same(transColor, item.shader);

        // The list's own mesh is a quad with a corner at (50, 50), drawn with the Mask material.
        Assert.Equal(new Vector3(50, 50, 0), list.GetComponent<RectMesh>().mesh.vertices[3]);
        Assert.Equal("Mask", list.renderer.sharedMaterial.name);
    }

    private static UIPortraitList FullList(int count)
    {
        UIPortraitList list = List();
        for (int i = 0; i < count; i++)
        {
            AddItem(list, Sprite.CreateSprite(Region("item" + i, 100, 30, transColor)).gameObject);
        }
        return list;
    }

    [Fact]
    public void ListLaysOutAndMeasures()
    {
        UIPortraitList list = FullList(5);
        // Items are spaced 30 apart, starting at 35, half an item below the top at 50. The last
        // item's bottom reaches -100, which is 50 past the view's bottom at -50.
        Assert.Equal(new[] { 35f, 5, -25, -55, -85 }, new[] { 0, 1, 2, 3, 4 }.Select(i => list.container[i].transform.position.y));
        Assert.Equal(0, list.LengthOfFirstItemExceedBounds);
        Assert.Equal(-50, list.LengthOfLastItemExceedBounds);
        Assert.True(list.isContentFillViewPort);

        // Moving 30 shifts both measures by 30. Progress is the first item's excess over the 50 of
        // overflow: 30 / 50 = 0.6, and 20 more gives 50 / 50 = 1.
        list.MoveChildren(30);
        Assert.Equal(30, list.LengthOfFirstItemExceedBounds);
        Assert.Equal(-20, list.LengthOfLastItemExceedBounds);
        Assert.Equal(0.6f, list.progress);
        list.MoveChildren(20);
        Assert.Equal(1, list.progress);

        // ItemSize 20 puts progress back at 0. ItemSize 10 packs five items into 50 with the first
        // centre at 45, which no longer fills the view.
        list.ItemSize = 20;
        Assert.Equal(0, list.progress);
        list.ItemSize = 10;
        Assert.Equal(45, list.container[0].transform.position.y);
        Assert.False(list.isContentFillViewPort);
        Assert.Equal(0, list.progress);
    }

    private static void Drag(params float[] moves)
    {
        // Each Moved touch carries its step as deltaPosition and the running sum as position, and
        // the touch ends where it last moved.
        Host.Step(0.1f, Touch(TouchPhase.Began, 0, 0));
        float y = 0;
        foreach (float dy in moves)
        {
            Host.Step(0.1f, Touch(TouchPhase.Moved, 0, y += dy, dy));
        }
        Host.Step(0.1f, Touch(TouchPhase.Ended, 0, y));
    }

    private static float Settle(UIPortraitList list)
    {
        // Twenty frames of 0.1 with no touch give the list's motion time to die out.
        for (int i = 0; i < 20; i++)
        {
            Host.Step(0.1f);
        }
        return list.LengthOfFirstItemExceedBounds;
    }

    [Fact]
    public void ControllerScrollsTheListByTouch()
    {
        UIPortraitList list = FullList(5);
        UIPortraitListDefaultController controller = list.GetComponent<UIPortraitListDefaultController>();
        List<float> progress = new List<float>();
        controller.delegateOnMoveStart += w => _log.Add("start");
        controller.delegateOnProgressChange += progress.Add;

        // A drag of 10 reports progress 10 / 50 but leaves the list 30 past the top once released.
        // It keeps moving, to 47 a frame later, and comes to rest at 50, the end of the range.
        Drag(10);
        Assert.Equal(new[] { "start" }, _log);
        Assert.Equal(10 / 50f, progress[0]);
        Assert.Equal(30, list.LengthOfFirstItemExceedBounds, 3);
        Host.Step(0.1f);
        Assert.Equal(47, list.LengthOfFirstItemExceedBounds, 3);
        Assert.Equal(50, Settle(list), 3);

        // Dragging 70 back ends 7 past the start, and the list then settles to 0.
        Drag(-60, -10);
        Assert.Equal(-7, list.LengthOfFirstItemExceedBounds, 3);
        Assert.Equal(0, Settle(list), 3);

        // Two items do not fill the view, so a drag on the short list moves nothing. The long list
        // is moved out from under the drag first.
        UIPortraitList shortList = FullList(2);
        shortList.Position = new Vector2(0, 0);
        list.Position = new Vector2(500, 0);
        Drag(20);
        Assert.Equal(0, shortList.LengthOfFirstItemExceedBounds);
    }

    [Fact]
    public void DragStartsPastFiveUnits()
    {
        UIPortraitList list = FullList(5);
        list.GetComponent<UIPortraitListDefaultController>().delegateOnMoveStart += w => _log.Add("start " + w.position.y);
        // Positions run 3, 5, 6. Reaching 5 is not enough, so the move start fires once, at 6.
        Drag(3, 2, 1);
        Assert.Equal(new[] { "start 6" }, _log);
    }
}
