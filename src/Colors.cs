/*
 * Maps each colorType to an entry of the colors array and applies it either to an object's
 * SpriteRenderer or to a LineRenderer together with its Line component. The component registers
 * itself as the static instance in Awake, and the other scripts reach it only through
 * Colors.instance. Because of that, callers must not use it before that Awake has run; Base, for
 * example, waits 0.1 s in Start before coloring itself. Counter reads the colors array directly by
 * casting a colorType to int, so the array order has to match these branches.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class Colors : MonoBehaviour {
	/// <summary>
	/// Set in Awake; if more than one Colors exists, the last one to wake replaces the earlier
	/// ones.
	/// </summary>
	public static Colors instance;
	public SpriteRenderer arrow;
	public LineRenderer line;
	/// <summary>
	/// Indexed by the numeric value of colorType: NONE 0, Blue 1 through Violet 7, so the array
	/// needs at least eight entries in that order.
	/// </summary>
	public Color[] colors;
	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Obj needs a SpriteRenderer. A colorType value outside the eight handled here leaves its
	/// color unchanged.
	/// </summary>
	public void SetColor(GameObject Obj, colorType ObjColor) {
		if(ObjColor == colorType.NONE) {
			Obj.GetComponent<SpriteRenderer>().color = colors[0];
		}else if(ObjColor == colorType.Blue) {
			Obj.GetComponent<SpriteRenderer>().color = colors[1];
		}else if(ObjColor == colorType.Red) {
			Obj.GetComponent<SpriteRenderer>().color = colors[2];
		}else if(ObjColor == colorType.Green) {
			Obj.GetComponent<SpriteRenderer>().color = colors[3];
		}else if(ObjColor == colorType.Orange) {
			Obj.GetComponent<SpriteRenderer>().color = colors[4];
		}else if(ObjColor == colorType.White) {
			Obj.GetComponent<SpriteRenderer>().color = colors[5];
		}else if(ObjColor == colorType.Black) {
			Obj.GetComponent<SpriteRenderer>().color = colors[6];
		}else if(ObjColor == colorType.Violet) {
			Obj.GetComponent<SpriteRenderer>().color = colors[7];
		}
	}

	/// <summary>
	/// Start and end colors get the same value, and the same color is copied to the Line component
	/// so the two stay in step. The LineRenderer's object needs a Line component.
	/// </summary>
	public void SetLineColor(LineRenderer line, colorType ObjColor) {
		Line BackgroundLine = line.GetComponent<Line>();
		if(ObjColor == colorType.NONE) {
			line.SetColors(colors[0],colors[0]);
			BackgroundLine.color = colors[0];
		}else if(ObjColor == colorType.Blue) {
			line.SetColors(colors[1],colors[1]);
			BackgroundLine.color = colors[1];
		}else if(ObjColor == colorType.Red) {
			line.SetColors(colors[2],colors[2]);
			BackgroundLine.color = colors[2];
		}else if(ObjColor == colorType.Green) {
			line.SetColors(colors[3],colors[3]);
			BackgroundLine.color = colors[3];
		}else if(ObjColor == colorType.Orange) {
			line.SetColors(colors[4],colors[4]);
			BackgroundLine.color = colors[4];
		}else if(ObjColor == colorType.White) {
			line.SetColors(colors[5],colors[5]);
			BackgroundLine.color = colors[5];
		}else if(ObjColor == colorType.Black) {
			line.SetColors(colors[6],colors[6]);
			BackgroundLine.color = colors[6];
		}else if(ObjColor == colorType.Violet) {
			line.SetColors(colors[7],colors[7]);
			BackgroundLine.color = colors[7];
		}
	}
}
