/*
 * Four diagonal directions, clockwise from northEast at 0 to northWest at 3.
 */
using UnityEngine;

public enum Direction : int {
    northEast,
    southEast,
    southWest,
    northWest
}
