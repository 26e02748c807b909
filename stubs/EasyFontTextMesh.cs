// Stand-in for Easy Font, which can't be had here: a text mesh that keeps its text, with nothing drawn.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string Text;
}
