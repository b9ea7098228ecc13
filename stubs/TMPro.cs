// Stand-in for TextMeshPro (TMPro), which no registry serves: the text component the scripts use.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
