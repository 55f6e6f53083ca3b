/*
 * These tests drive the snap list through its drag callbacks on a list of five items. In scroll
 * terms the items sit at positions 0, 0.25, 0.5, 0.75 and 1. Each snap is given snap.time seconds
 * to settle before the centred item is read. The checks cover the current index and object stored
 * on GameManager, the OnItemCentered index, interstitial ads and the arrows.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class SnapScrollRectTests
{
    readonly SnapScrollRect snap;
    readonly ScrollRect scrollRect;
    readonly GameObject content;
    readonly GameObject leftArrow;
    readonly GameObject rightArrow;
    /// <summary>
    /// Set by OnItemCentered; -1 means no item has been reported yet.
    /// </summary>
    int centred = -1;

    public SnapScrollRectTests()
    {
        Engine.Reset();
        content = new GameObject("Content");
        for (int i = 0; i < 5; i++)
            new GameObject("Item " + i).transform.SetParent(content.transform);
        var list = new GameObject("List");
        snap = list.AddComponent<SnapScrollRect>();
        scrollRect = list.GetComponent<ScrollRect>();
        scrollRect.content = content.transform;
        snap.leftArrow = leftArrow = new GameObject("LeftArrow");
        snap.rightArrow = rightArrow = new GameObject("RightArrow");
        snap.OnItemCentered += index => centred = index;
        // One frame lets the component set itself up with the content and arrows before any drag.
        Engine.RunFrame();
    }

    void Drag(float to)
    {
        // Begin and end events bracket the position change, as a real user drag would.
        snap.OnBeginDrag(new PointerEventData());
        scrollRect.horizontalNormalizedPosition = to;
        snap.OnEndDrag(new PointerEventData());
    }

    [Fact]
    public void ShortDragForwardSnapsToTheNextItem()
    {
        int ads = AdMob.InterstitialsShown;
        Assert.False(leftArrow.activeSelf);
        Drag(0.1f);
        Engine.RunFor(snap.time);
        // A drag from 0 to 0.1 ends on item 1 at 0.25, the next item forward, rather than the
        // nearer item 0.
        Assert.Equal(0.25f, scrollRect.horizontalNormalizedPosition);
        Assert.Equal(1, GameManager.Instance.CURR_ITEM_INDEX);
        Assert.Same(content.transform.GetChild(1).gameObject, GameManager.Instance.CURR_OBJECT);
        // Reaching a new item shows exactly one interstitial.
        Assert.Equal(ads + 1, AdMob.InterstitialsShown);
        Assert.Equal(1, centred);
        Assert.True(leftArrow.activeSelf);
        Assert.True(rightArrow.activeSelf);
    }

    [Fact]
    public void ArrowsHideAtTheEndsAndTheSameItemShowsNoAd()
    {
        Drag(0.1f);
        Engine.RunFor(snap.time);
        int ads = AdMob.InterstitialsShown;
        // Dropping on the already centred item shows no ad; this is checked straight after the
        // drag, with no frames run.
        Drag(0.25f);
        Assert.Equal(ads, AdMob.InterstitialsShown);
        // A backward drag from 0.25 to 0.2 returns to item 0, and the left arrow hides there.
        Drag(0.2f);
        Engine.RunFor(snap.time);
        Assert.Equal(0, GameManager.Instance.CURR_ITEM_INDEX);
        Assert.False(leftArrow.activeSelf);
        // From item 0, a drag to 0.8 ends on the last item at 1, and the right arrow hides.
        Drag(0.8f);
        Engine.RunFor(snap.time);
        Assert.Equal(1f, scrollRect.horizontalNormalizedPosition);
        Assert.Equal(4, centred);
        Assert.False(rightArrow.activeSelf);
        Assert.True(leftArrow.activeSelf);
    }

    [Fact]
    public void NewDragStopsARunningSnapWhereItIs()
    {
        Drag(0.1f);
        // Two frames into the snap, the list is partway between 0.1 and 0.25.
        Engine.RunFrame();
        Engine.RunFrame();
        float position = scrollRect.horizontalNormalizedPosition;
        snap.OnBeginDrag(new PointerEventData());
        Engine.RunFor(snap.time);
        Assert.Equal(position, scrollRect.horizontalNormalizedPosition);
        Assert.InRange(position, 0.11f, 0.24f);
    }
}
