// Stand-in for TextMeshPro: the fonts, texts and input fields that the plugin reads and sets.
using System;
using UnityEngine;

namespace TMPro
{
    public class TMP_FontAsset : UnityEngine.Object { }

    public class TextMeshProUGUI : MonoBehaviour
    {
        public TMP_FontAsset font;
        public float fontSize = 14f, fontSizeMin, fontSizeMax, lineSpacing, characterSpacing, wordSpacing;
        public bool enableWordWrapping, enableAutoSizing;
    }

    public class TMP_InputField : MonoBehaviour
    {
        private string value = "";
        public TMP_FontAsset fontAsset;
        public TextMeshProUGUI textComponent;
        public bool isFocused;
        /// <summary>
        /// A plain delegate here, unlike TextMeshPro, where it is a UnityEvent.
        /// </summary>
        public Action<string> onValueChanged;

        public string text
        {
            get => value;
            set { this.value = value; onValueChanged?.Invoke(value); }
        }
    }
}
