/// <summary>
/// Two boss kinds: First is 0 and Last is 1, by declaration order.
/// </summary>
public enum BossType {
    First,
    Last
}
