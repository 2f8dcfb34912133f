// Stand-in for the HighlightingSystem plug-in (not shipped here): a Highlighter keeps its constant
// highlight's colour, and fades it in over the time asked.
using UnityEngine;

namespace HighlightingSystem
{
    public class Highlighter : MonoBehaviour
    {
        public bool constantly;
        public Color constantColor;
        public float constantIntensity;
        [SerializeField] private float fadeTime;

        void Update()
        {
            if (constantly && constantIntensity < 1f)
            {
                constantIntensity = fadeTime > 0f ? Mathf.Min(1f, constantIntensity + Time.deltaTime / fadeTime) : 1f;
            }
        }

        public void ConstantOn(Color color, float time)
        {
            constantColor = color;
            constantly = true;
            fadeTime = time;
        }

        public void ConstantOnImmediate(Color color)
        {
            constantColor = color;
            constantly = true;
            constantIntensity = 1f;
        }

        public void ConstantOffImmediate()
        {
            constantly = false;
            constantIntensity = 0f;
        }
    }

    // Named only in generated delegate signatures.
    public class HighlightingRenderer { }
}

namespace HighlightingSystem.Demo
{
    // Named only in generated delegate signatures.
    public class UIManager { }
}
