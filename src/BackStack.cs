using System.Collections.Generic;
using UnityEngine;

public static class BackStack {

	public static Stack<GameObject> stack = new Stack<GameObject> ();    //Open menu panels, top last
}
