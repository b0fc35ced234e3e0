/*
 * Queues dialog entries and plays them in one coroutine. The speaker sprite slides in, and each
 * entry's text appears character by character. A touch speeds the text up and a fresh touch
 * advances to the next entry; at the end the window fades while the speaker slides back. Static
 * Add and the listener methods act on the instance set in Awake. Update turns touch counts into
 * the pressed flag that the coroutine reads and clears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DialogWindow : MonoBehaviour {
    public GameObject window;
    public UISprite windowSprite;
    public UILabel dialogLabel;
    public GameObject dialogArrow;
    public GameObject dialogStop;
    public Transform speakerSprite;
    public Vector3 speakerStartPos, speakerEndPos;
    public float speakerFlyinSpeed = 2.5f;
    /// <summary>
    /// Set in Awake, so Add, AddListener and RemoveListener need an instance whose Awake has
    /// already run.
    /// </summary>
    static DialogWindow instance;

    GenericCallback<bool> cb;
    /// <summary>
    /// Index 0 is the entry on screen; it is removed only after the reader dismisses it.
    /// </summary>
    List<Dialog> dialogs = new List<Dialog>();
    /// <summary>
    /// True from the start of a new touch until all touches end; touching stops one long hold from
    /// setting it again.
    /// </summary>
    bool pressed;
    bool touching;

    void Awake()
    {
        instance = this;
    }

    public static void Add(Dialog dialog)
    {
        instance.dialogs.Add(dialog);

        // dialogLoop activates the window before its first yield, so later Adds in the same frame
        // only queue their entry.
        if (!instance.window.activeSelf)
        {
            instance.StartCoroutine(instance.dialogLoop());
        }
    }

    public static void AddListener(GenericCallback<bool> callback)
    {
        instance.cb += callback;
    }

    public static void RemoveListener(GenericCallback<bool> callback)
    {
        instance.cb -= callback;
    }

    void Update()
    {
        if (touching)
        {
            if (Input.touchCount == 0)
            {
                touching = false;
                pressed = false;
            }
        }
        else if (!touching && Input.touchCount > 0)
        {
            touching = true;
            pressed = true;
        }
    }

    IEnumerator dialogLoop()
    {
        float timer = 0;
        float speed = 20;
        float pressedSpeed = 240;
        dialogLabel.text = string.Empty;
        dialogArrow.SetActive(false);
        dialogStop.SetActive(false);

        speakerSprite.localPosition = speakerStartPos;
        windowSprite.alpha = 1f;
        window.SetActive(true);

        while (timer < 1) {
            timer += Time.deltaTime * speakerFlyinSpeed;
            speakerSprite.localPosition = Vector3.Lerp(speakerStartPos, speakerEndPos, timer);
            yield return null;
        }

        while (dialogs.Count > 0)
        {
            dialogLabel.text = string.Empty;
            dialogArrow.SetActive(false);
            dialogStop.SetActive(false);
            int charPos = 0;
            bool fastforward = false;

            // Each entry's own callback gets true as its page begins, while listeners in cb get
            // true only after the window closes.
            if (dialogs[0].callback != null) dialogs[0].callback(true);

            while (charPos < dialogs[0].content.Length)
            {
                if (pressed)
                {
                    fastforward = true;
                }

                while (dialogs[0].content[charPos] == '[') charPos = dialogs[0].content.IndexOf(']', charPos);

                if (charPos < dialogs[0].content.Length) dialogLabel.text = dialogs[0].content.Substring(0, charPos + 1);
                charPos++;
                timer = 0;

                while (timer < 1)
                {
                    // At 20 per second each character takes about 0.05 s; once pressed, 240 gives
                    // about 0.004 s, but never less than one frame.
                    timer += Time.deltaTime * (fastforward ? pressedSpeed : speed);
                    yield return null;
                }
            }

            if (dialogs.Count == 1)
            {
                dialogStop.SetActive(true);
            }
            else
            {
                dialogArrow.SetActive(true);
            }

            // Cleared so the touch that fast-forwarded cannot also dismiss the page; Update sets
            // pressed again only on a new touch.
            pressed = false;
            while (!pressed) yield return null;
            pressed = false;

            dialogs.RemoveAt(0);
        }

        // Runs alongside the slide-out: at speed 3.3 the fade takes about 0.3 s, and the slide at
        // 2.5 takes about 0.4 s.
        StartCoroutine(windowFadeOut(3.3f));

        timer = 0;
        while (timer < 1)
        {
            timer += Time.deltaTime * speakerFlyinSpeed;
            speakerSprite.localPosition = Vector3.Lerp(speakerEndPos, speakerStartPos, timer);
            yield return null;
        }
        
        window.SetActive(false);
        if (cb != null) cb(true);
        // Entries added during the slide-out found the window still active and started no loop, so
        // one is started here.
        if (dialogs.Count > 0) StartCoroutine(dialogLoop());
    }

    IEnumerator windowFadeOut(float speed)
    {
        float timer = 0;

        while (timer < 1)
        {
            timer += Time.deltaTime * speed;
            windowSprite.alpha = Mathf.Lerp(1f, 0f, timer);
            yield return null;
        }
    }
}
