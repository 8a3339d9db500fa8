/*
 * Named states Ready through Done, numbered from zero in declaration order.
 */
using UnityEngine;

public enum IVIState
{
    Ready,
    Leaving,
    Left,
    Kill,
    Idle,
    Done
}
