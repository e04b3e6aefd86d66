/*
 * Shared static message identifiers, each built once by Hash.MakeHash from its own name string,
 * covering ball, reset, activation, bin and game-over events so other scripts can refer to a
 * single instance.
 */
using UnityEngine;

public class Messages {

    public static Hash HitBall      = Hash.MakeHash("HitBall");
    public static Hash Finished     = Hash.MakeHash("Finished");
    public static Hash Reset        = Hash.MakeHash("Reset");
    public static Hash BallThrown   = Hash.MakeHash("BallThrown");
    public static Hash PlayAgain    = Hash.MakeHash("PlayAgain");

    public static Hash Activate     = Hash.MakeHash("Activate");
    public static Hash DeActivate   = Hash.MakeHash("DeActivate");

    public static Hash BinDiffused  = Hash.MakeHash("BinDiffused");
    public static Hash BinExploded  = Hash.MakeHash("BinExploded");

    public static Hash GameOver     = Hash.MakeHash("GameOver");

}
