/// <summary>
/// Three source kinds, Standart, DordaVia and eCommerce, stored as 0 to 2.
/// </summary>
public enum SourceType
{
    Standart = 0,
    DordaVia = 1,
    eCommerce = 2
}
