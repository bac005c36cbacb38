/// <summary>
/// Rarity of an artbook (jigsaw), lowest to highest.
/// </summary>
public static class ArtbookLevel
{
    public const int Common = 1;
    public const int Rare = 2;
    public const int Epic = 3;
}
