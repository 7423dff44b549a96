/// <summary>
/// Runs when a merge animation ends.
/// </summary>
public delegate void ActionCallback();
