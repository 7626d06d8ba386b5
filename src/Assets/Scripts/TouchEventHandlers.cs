/*
 * Delegate shapes for touch begin, move and end, each given a Touch, and for swipes.
 */
using UnityEngine;

public delegate void TouchBeginEventHandler(object sender, Touch t);
public delegate void TouchMovedEventHandler(object sender, Touch t);
public delegate void TouchEndedEventHandler(object sender, Touch t);
public delegate void TouchSwipeEventHandler(object sender, InputManager.Swipe s);
