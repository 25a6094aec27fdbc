/*
 * Lays out two UI elements side by side, centred on x = 0 of their parent, with a gap between
 * them. Only the x of each local position changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UICenterHelper
    {
        public static void CenterImageWithText(Image img, Text text, float offset)
        {
            float size1 = text.preferredWidth;
            float size2 = img.preferredWidth;
            // Example: text 100, image 20, offset 10 gives width 130 and a start of -65. The image
            // x is -55, which is the middle of its slot. The text x is -35, which is the left edge
            // of its slot.
            float width = size1 + size2 + offset;

            float startPos = -width * 0.5f;
            Vector3 imgPos = img.transform.localPosition;
            imgPos.x = startPos + size2 * 0.5f;
            img.transform.localPosition = imgPos;

            Vector3 textPos = text.transform.localPosition;

            textPos.x = startPos + size2 + offset;
            text.transform.localPosition = textPos;
        }

        public static void CenterTextWithText(Text textOne, Text textTwo, float offset)
        {
            float size1 = textOne.preferredWidth;
            float size2 = textTwo.preferredWidth;
            float width = size1 + size2 + offset;

            float startPos = -width * 0.5f;
            Vector3 imgPos = textOne.transform.localPosition;
            // In this method the first text gets its slot's middle and the second text gets its
            // slot's left edge, the same as the image/text version.
            imgPos.x = startPos + size1 * 0.5f;
            textOne.transform.localPosition = imgPos;

            Vector3 textPos = textTwo.transform.localPosition;

            textPos.x = startPos + size1 + offset;
            textTwo.transform.localPosition = textPos;
        }
    }
}
