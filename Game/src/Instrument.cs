/// <summary>
/// Four values numbered from 0 in declared order, EPiano being the default.
/// </summary>
public enum Instrument
{
    EPiano,
    Piano,
    Guitar,
    Violin
}
