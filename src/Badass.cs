/// <summary>
/// Four named values numbered 1 to 4, with Unassigned as the default zero.
/// </summary>
public enum Badass {
    Unassigned = 0,
    Army = 1,
    Biker = 2,
    Brother = 3,
    Country = 4,
}
