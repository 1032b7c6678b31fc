// Stand-in for TextMeshPro's UI text component: it only holds its text.
using UnityEngine;

namespace TMPro {
    public class TextMeshProUGUI : Component {
        public string text = "";
    }
}
