/// <summary>
/// Event signature for a finished animation: a sender and event arguments.
/// </summary>
public delegate void AnimationCompleted(object sender, System.EventArgs e);
