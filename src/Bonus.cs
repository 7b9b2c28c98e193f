/// <summary>
/// The reward a chat reply grants when it is picked.
/// </summary>
public enum Bonus {
    EnergyRecover,
    ShieldRecover,
    RamRecover
}
