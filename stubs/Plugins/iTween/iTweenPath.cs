// Stand-in for iTweenPath (the iTween path editor component): the points of a path set in the editor.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public List<Vector3> nodes = new List<Vector3>();
}
