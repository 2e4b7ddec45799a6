// Stand-in for the Utage scenario engine's Node2D: a 2D node that keeps its local colour; nothing is drawn.
using UnityEngine;

namespace Utage
{
	public class Node2D : MonoBehaviour
	{
		[SerializeField]
		Color localColor = new Color(1f, 1f, 1f, 1f);

		public Color LocalColor
		{
			get { return localColor; }
			set { localColor = value; }
		}
	}
}
