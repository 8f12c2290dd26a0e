using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Selection of units. Only the lists are here: the selection input that fills them is not part of
/// this version.
/// </summary>
public class MultiSelectToggle : MonoBehaviour {
	public static List<ControlObjHandler> currently_selected = new List<ControlObjHandler>();
	public static List<ControlObjHandler> previously_selected = new List<ControlObjHandler>();
	public static List<ControlObjHandler> group1 = new List<ControlObjHandler>();
	public static List<ControlObjHandler> group2 = new List<ControlObjHandler>();
	public static List<ControlObjHandler> group3 = new List<ControlObjHandler>();
}
