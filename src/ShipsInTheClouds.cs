/*
 * Three kinds of ship piece that build on ShipItself, each reacting differently to power. IShip
 * adds greenhouse food and turns on its lights, LShip adds factory output, and OShip takes power
 * whenever its effect runs while it touches the ground.
 */
using System.Collections.Generic;
using UnityEngine;

public class IShip : ShipItself
{
    public List<GameObject> lightList = new List<GameObject>();

    protected override void PowerShip()
    {

        RecievePower();
        soundManager.PlayPowerupSound();

        // Food depends on height: y 3.7 floors to 3, and y 0.4 is raised to the minimum of 1, with
        // a maximum of 6.
        scoreManager.AddGreenhouse((int)Mathf.Clamp(Mathf.Floor(transform.position.y), 1, 6));
        foreach (GameObject go in lightList)
        {
            go.SetActive(true);
        }
    }
}

public class LShip : ShipItself
{
    protected override void PowerShip()
    {
        RecievePower();
        scoreManager.AddFactory(2);

    }
}

public class OShip : ShipItself
{
    public override void ShipEffect()
    {
        if (isTouchingGround)
        {
            RecievePower();
        }
    }
}
