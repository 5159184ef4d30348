// Stand-in for TextMesh Pro (TMPro): a plain text holder.
using UnityEngine;

namespace TMPro {
public class TextMeshProUGUI : Behaviour { public string text = ""; }
}
