/*
 * Base for pooled world-map canvases: SetLocation stores a location and copies its X and Y into
 * the position that GetX and GetY return.
 */
using MeltaTro.Data;
using BelsaNex.ClientUnity.Data;
using UnityEngine;

public abstract class AbstractLocationCanvas : MonoBehaviour, IWorldMapPoolable
{ 
	public abstract void Activate();
	public abstract void Deactivate();

	protected int x;
	protected int y;
	protected Location location;

	/// <summary>
	/// Compares by reference, so a distinct Location object with equal values returns false.
	/// </summary>
	public bool IsLocation(Location location)
	{
		// This equality means they should be the same.
		return object.ReferenceEquals(this.location, location);
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public int GetX()
	{
		return x;
	}

	public int GetY()
	{
		return y;
	}

	public void SetPosition(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public virtual void SetLocation(Location location)
	{
		this.location = location;
		SetPosition(location.X, location.Y);
	}
}
