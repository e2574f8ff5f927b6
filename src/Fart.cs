/*
 * Data holder for a fart's beef and stink numbers, both zero by default; FartResponse hands a beef
 * level straight to an employee's ReactToFart.
 */
using UnityEngine;

public class Fart
{
    public int beefNumber;
    public int stinkNumber;
    public Fart()
    {
        beefNumber = 0;
        stinkNumber = 0;
    }

    public Fart(int beef, int stink)
    {
        beefNumber = beef;
        stinkNumber = stink;
    }

    public void SetBeef(int beef)
    {
        beefNumber = beef;
    }

    public void SetStink(int stink)
    {
        stinkNumber = stink;
    }

    public int GetBeef()
    {
        return beefNumber;
    }

    public int GetStink()
    {
        return stinkNumber;
    }

    public void FartResponse(employee emp, int beef)
    {
        emp.ReactToFart(beef);
    }
}
