/*
 * Adds no members; carries only the state and hooks SignBase provides.
 */
using UnityEngine;

public class StartingPoint : SignBase
{
}
