// Stand-in for TextMesh Pro's UI text component (namespace TMPro): a Graphic that keeps its text, font size,
// colour and alpha. Nothing is drawn. Only the members that src/ calls.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = string.Empty;
        public float fontSize = 36f;

        public float alpha
        {
            get { return color.a; }
            set { color = new Color(color.r, color.g, color.b, value); }
        }
    }
}
