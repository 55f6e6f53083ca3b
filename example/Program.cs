/*
 * Drives the game's scripts with no real engine: it builds each scene object by hand, sets the
 * fields the inspector would, then advances the engine frame by frame while feeding touches, drag
 * calls and state, printing what the scripts changed. Fields are set after AddComponent has
 * already run Awake and OnEnable, but before the first RunFrame calls Start.
 */
using System;
using System.Linq;
using Soomla.Profile;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scene objects as the game's scene holds them, with their inspector
/// values, then runs frames and feeds input to the sound manager, the gallery, the snapping list and
/// the Twitter dialog.
/// </summary>
public static class Program
{
    /// <summary>
    /// The four sections run in order on one scene and clock, with nothing reset between them, so
    /// objects from earlier sections still get Update on every later frame.
    /// </summary>
    public static void Main()
    {
        // Sound: music and an effect.
        var sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        // A clip's length is lengthSamples over frequency: 44100 * 30 / 44100 gives a 30-second
        // theme, and 4410 / 44100 gives a 0.1-second click.
        sound.musicClips.Add(AudioClip.Create("TitleTheme", 44100 * 30, 2, 44100, false));
        sound.sfxClips.Add(AudioClip.Create("ButtonClick", 4410, 1, 44100, false));
        Engine.RunFrame();
        sound.PlayMusic(true);
        sound.playSfx("ButtonClick");
        Engine.RunFrame();
        // First picks the looping source and throws if no source loops.
        AudioSource music = sound.gameObject.GetComponents<AudioSource>().First(source => source.loop);
        Console.WriteLine("Sound: music " + music.clip.name + " playing " + music.isPlaying + ", loop " + music.loop);

        // Gallery: one swipe to the left.
        var bg = new GameObject("Background");
        Image bgImage = bg.AddComponent<Image>();
        var picture = new GameObject("Picture");
        Image image = picture.AddComponent<Image>();
        var swipe = picture.AddComponent<SwipeDetector>();
        swipe.bg = bg;
        swipe.minSwipeDistX = 100;
        Engine.RunFrame();
        Console.WriteLine("Gallery: picture " + image.sprite.name);
        // RunFrame clears input at its end, so each touch lasts one frame, and Began and Ended get
        // a frame each; the finger moves 250 to the left, past the 100 minimum.
        Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(400, 300) });
        Engine.RunFrame();
        Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(150, 300) });
        Engine.RunFrame();
        Console.WriteLine("Gallery: picture " + image.sprite.name + ", background " + bgImage.sprite.name);

        // Snapping list: five items and one short drag forward.
        var content = new GameObject("Content");
        for (int i = 0; i < 5; i++)
            new GameObject("Item " + i).transform.SetParent(content.transform);
        var list = new GameObject("List");
        var snap = list.AddComponent<SnapScrollRect>();
        // This is null unless adding SnapScrollRect brought a ScrollRect with it, as AddComponent
        // does for each RequireComponent type.
        ScrollRect scrollRect = list.GetComponent<ScrollRect>();
        scrollRect.content = content.transform;
        snap.leftArrow = new GameObject("LeftArrow");
        snap.rightArrow = new GameObject("RightArrow");
        snap.OnItemCentered += index => Console.WriteLine("List: item " + index + " centred");
        Engine.RunFrame();
        var drag = new PointerEventData();
        snap.OnBeginDrag(drag);
        scrollRect.horizontalNormalizedPosition = 0.1f;
        snap.OnEndDrag(drag);
        // Runs 1/60-second frames until snap.time seconds have passed on the clock.
        Engine.RunFor(snap.time);
        Console.WriteLine("List: " + GameManager.Instance.CURR_OBJECT.name + " at " + scrollRect.horizontalNormalizedPosition
            + ", ads shown " + AdMob.InterstitialsShown);

        // Twitter dialog: opened from the title menu with a status update, run until it closes.
        var menu = new GameObject("TitleMenu").AddComponent<TitleMenuManager>();
        menu.titleMenuPanel = new GameObject("TitlePanel");
        menu.messagePanel = new GameObject("MessagePanel");
        menu.messageText = menu.messagePanel.AddComponent<Text>();
        menu.messagePanel.SetActive(false);
        var dialogObject = new GameObject("TwitterDialog");
        // Because the object is inactive, AddComponent sends Awake but not OnEnable. Neither the
        // disable nor the reactivation sends anything, since SetActive only reaches enabled
        // behaviours.
        dialogObject.SetActive(false);
        var dialog = dialogObject.AddComponent<LanneroTwitterConnect>();
        dialog.enabled = false;
        dialogObject.SetActive(true);
        GameManager.Instance.TWITTER_ACTION_STATE = TWITTER_ACTION_FSM.UPDATE_STATUS;
        menu.titleMenuPanel.SetActive(false);
        // This sends the dialog's one OnEnable, after the action state is set and the title panel
        // is hidden.
        dialog.enabled = true;
        string shown = null;
        while (dialog.enabled)
        {
            // The text starts out null, so a line is printed only once the dialog sets a message,
            // and once for each change.
            if (menu.messageText.text != shown)
                Console.WriteLine("Twitter: message \"" + (shown = menu.messageText.text) + "\"");
            Engine.RunFrame();
        }
        // Each entry reads as the action's name, a colon, then the posted text.
        Console.WriteLine("Twitter: closed, posted [" + string.Join("; ", SoomlaProfile.Posts) + "], title menu shown "
            + menu.titleMenuPanel.activeSelf + ", dialog open " + GameManager.Instance.IsSocialDialogOpen);
    }
}
