/*
 * Music track identifiers; None is -1, so real tracks start at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public enum MusicTrackType
{
    None = -1,
    Main0,
    Main1,
    Main2,
    Button,
    ButtonPost,
    Wheel,
    WheelPost
}
