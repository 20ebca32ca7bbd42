/*
 * Mutable global key assignments; SPAM has no initializer, so it starts as KeyCode.None.
 */
using UnityEngine;

public static class KeyBindings
{
	public static KeyCode SPAM;
	public static KeyCode SWAT = KeyCode.W;
	public static KeyCode SPRAY = KeyCode.A;
	public static KeyCode PUNCH = KeyCode.D;
	public static KeyCode CODE = KeyCode.S;
	public static KeyCode PAUSE = KeyCode.Escape;
}
