/*
 * Names the game types. The values skip 17 and 20 to 25, so casting an int, as GameSelect does,
 * can give an unnamed value. Static_ResultList and Static_Keyboard switch on these values.
 */
namespace Static
{
    /// <summary>
    /// Each value is the server's GameTypeID.
    /// </summary>
    public enum GameType
    {
        Spin_to_Win = 1,
        Andar_Bahar = 2,
        Triple_Chance = 3,
        Amerikan_Roulette = 4,
        European_Roulette = 5,
        Mini_Roulette = 6,
        Card_Joker = 7,
        Card_16 = 8,
        Card_24 = 9,
        Card_12Twist = 10,
        DoubleTwist = 11,
        TripleTwist = 12,
        Card52 = 13,
        Card16Twist = 14,
        Spin2WinTwist = 15,
        RouletteSpin = 16,
        LCHorse = 18,
        Card120 = 19,
        LC10 = 26,
        LC12 = 27,
        LCAB = 28,
        Rashi = 29,
        CrownAnchor = 30,
        Card_20 = 31,
        LCard = 32
    }
}
