/*
 * Holds a public integer status for game initialization.
 */
using UnityEngine;

public class InitializeDB
{
    public int gameInitializeStatus;

    public InitializeDB()
    {
    }

    public void Initialize()
    {
    }
}
