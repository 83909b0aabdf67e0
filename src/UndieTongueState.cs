/// <summary>
/// Where the tongue is: in and disabled (the start), hanging half out and disabled, or driven by
/// the players.
/// </summary>
public enum UndieTongueState
{
    insideDisabled,
    hangingDisabled,
    active
}
