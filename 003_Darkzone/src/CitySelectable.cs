/*
 * Base for pokeable city objects: the first poke creates a BounceController, and every poke is
 * passed to it.
 */
using UnityEngine;

public abstract class CitySelectable : MonoBehaviour, IPokeable
{
    protected BounceController bounceController;

    public void Poke()
    {
        if(bounceController == null)
        {
            bounceController = new BounceController(this);
        }
        bounceController.Poke();
    }
}
