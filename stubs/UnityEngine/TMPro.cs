// Stand-in for TextMeshPro (namespace TMPro): a text Graphic that keeps the text the game sets.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
