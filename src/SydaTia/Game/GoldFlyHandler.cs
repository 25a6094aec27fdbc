/*
 * Animates one pooled floating gold text. It sets the label and color, then grows, rises and fades
 * the text, and finally hands it back to WorldUIPanel's pool.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class GoldFlyHandler : WorldUIBindPos
    {
        [SerializeField]
        private Text m_GoldFlyLabel;

        private long m_Score = -1;

        public void Show(long score, string label,  Vector3 position, bool isDouble)
        {
            // m_Score starts at -1, so the first call always writes the label; later calls rewrite
            // it only when the score changes.
            if (m_Score != score)
            {
                m_Score = score;
                m_GoldFlyLabel.text = label;
            }

            // Both colors have full alpha, so this also undoes the fade left by the previous run
            // of this pooled object.
            if (isDouble)
            {
                m_GoldFlyLabel.color = Color.green;
            }
            else
            {
                m_GoldFlyLabel.color = Color.white;
            }
            
            followPosition = position;
            Sequence seq = DOTween.Sequence();
            
            seq.Append(transform.DOScale(1.4f, 0.55f).SetEase(Ease.InCubic).OnComplete(()=> 
            {
                transform.localScale = Vector3.one;
            }));

            // Inserted at time 0 with a 0.1 s delay, the move ends at 0.6 s, after the 0.55 s
            // scale and fade, so recycling comes last.
            seq.Insert(0,transform.DOBlendableLocalMoveBy(new Vector3(0, 10, 0), 0.5f).SetEase(Ease.Linear).SetDelay(0.1f).OnComplete(() => 
            {
                WorldUIPanel.S.RecyleGoldFlyText(this);
            }));

            seq.Insert(0, m_GoldFlyLabel.DOFade(0, 0.55f).SetEase(Ease.InCubic).OnComplete(()=> 
            {
                m_GoldFlyLabel.DOKill();
            }));
        }
    }
}
