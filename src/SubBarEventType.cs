/// <summary>
/// Sub bar event type.
/// </summary>
public enum SubBarEventType {

    /// <summary>
    /// Explicit values from 0; None means no event.
    /// </summary>
    None = 0,
    SuperGun = 1,
    Motorcycles = 2,
    Invincibility = 3,
}
