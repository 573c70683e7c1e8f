/*
 * Holds one scripted line: the speaking animator, its talk and pause parameter names, and the
 * dialogue name.
 */
using UnityEngine;

public class DialogueEntry
{
    public Animator SourceObject;
    public string TalkTag, TalkPause;
    public string DialogueLine;

    public DialogueEntry(Animator obj, string tt, string tp, string dl)
    {
        SourceObject = obj;
        TalkTag = tt;
        TalkPause = tp;
        DialogueLine = dl;
    }
}
