/*
 * Holds a Unity tag name string for the main camera.
 */
using UnityEngine;

public class ConstTagName : MonoBehaviour
{
	public static string MAIN_CAMERA = "MainCamera";
}
