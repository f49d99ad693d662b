/// <summary>
/// Screen edge the plane is stopped at, sent as int with Events.OnStopMoveDirection.
/// </summary>
public enum eDirecStop
{
    None,
    Horizontal,
    Vertical,
    TopRight
}
