/// <summary>
/// Three states, Idle, Attack and Block; Idle is the default value.
/// </summary>
public enum Mode { Idle, Attack, Block }
