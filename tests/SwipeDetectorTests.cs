/*
 * Tests of SwipeDetector: a horizontal touch swipe that travels farther than minSwipeDistX changes
 * the picture. The swipe starts with a Began touch and ends with an Ended touch, one frame each.
 * The detector cycles through pictures named 1 to 34, wrapping at both ends. It stores the index
 * in GameManager.IMAGE_INDEX and puts the previous picture into the background image.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SwipeDetectorTests
{
    readonly Image image;
    readonly Image bgImage;

    public SwipeDetectorTests()
    {
        Engine.Reset();
        var bg = new GameObject("Background");
        bgImage = bg.AddComponent<Image>();
        var picture = new GameObject("Picture");
        image = picture.AddComponent<Image>();
        var swipe = picture.AddComponent<SwipeDetector>();
        swipe.bg = bg;
        swipe.minSwipeDistX = 100;
        // The first frame shows picture "1" before any swipe.
        Engine.RunFrame();
    }

    static void Swipe(float fromX, float toX)
    {
        Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(fromX, 300) });
        Engine.RunFrame();
        Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(toX, 300) });
        Engine.RunFrame();
    }

    [Fact]
    public void LongSwipeLeftShowsTheNextPicture()
    {
        Assert.Equal("1", image.sprite.name);
        // A leftward travel of 250 pixels exceeds 100, so picture 2 shows and picture 1 moves to
        // the background.
        Swipe(400, 150);
        Assert.Equal("2", image.sprite.name);
        Assert.Equal("1", bgImage.sprite.name);
    }

    [Fact]
    public void PicturesWrapAtBothEnds()
    {
        // Swiping right from picture 1 wraps back to 34, and swiping left from 34 wraps forward to
        // 1.
        Swipe(100, 300);
        Assert.Equal("34", image.sprite.name);
        Assert.Equal(34, GameManager.Instance.IMAGE_INDEX);
        Swipe(300, 100);
        Assert.Equal("1", image.sprite.name);
        Assert.Equal(1, GameManager.Instance.IMAGE_INDEX);
    }

    [Fact]
    public void SwipeNoLongerThanMinSwipeDistXChangesNothing()
    {
        // Exactly 100 pixels does not exceed minSwipeDistX, so neither image changes.
        Swipe(300, 200);
        Assert.Equal("1", image.sprite.name);
        Assert.Null(bgImage.sprite);
    }
}
