/*
 * Sets up an upgrade button for an ad-driven skill from the skill's current state. The handler
 * passed in must be a SkillHandler, because the `as` cast result is used without a null check.
 * Each of the four skill states decides whether the countdown label, ad icon and action-button
 * click are on, and picks the background sprite, background colour and action-button sprite from
 * the holder panel. Only Prepared lets the action button take clicks and uses the "ui-button-2"
 * sprite. Actived and CoolDown show the remaining time.
 */
using Qarth;
using UnityEngine.UI;
using UnityEngine;

namespace SydaTia.Game
{
    public class ButtonUpdater_AD : ButtonUpdater
    {
        public override void UpdateButtonUI(UpgradeButton button, UpgradeHandler handler)
        {
            // The action button's object is shown in every state. Whether it takes clicks is set
            // per state through `enabled` below.
            button.skillActionButton.gameObject.SetActive(true);

            SkillHandler skillHandler = handler as SkillHandler;
            int minute = (int)skillHandler.effectValue;
            button.currentValueLabel.text = string.Empty;
            // `unitDisplay` is a format string from the language table, filled with the skill's
            // `lastMinute`.
            button.valueUnitLabel.text = TDLanguageTable.GetFormat(handler.data.unitDisplay, skillHandler.lastMinute);

            switch(skillHandler.skillState)
            {
                case SkillHandler.SkillState.None:
                    button.skillTimeLabel.enabled = false;
                    button.adIcon.enabled = true;
                    button.bg0.sprite = button.holderPanel.GetBgSprite(0);
                    button.bg0.color = button.holderPanel.GetColorByIndex(0);
                    button.skillActionButton.enabled = false;
                    button.skillActionButtonBg0.sprite = button.holderPanel.FindSprite("ui-button-1");
                    break;
                // Actived is the only state that uses background sprite and colour index 1. Every
                // other state uses index 0.
                case SkillHandler.SkillState.Actived:
                    button.skillTimeLabel.enabled = true;
                    // The remaining `timerLeftSecond` is formatted by DateFormatHelper and is
                    // shown only while the skill runs or cools down.
                    button.skillTimeLabel.text = DateFormatHelper.FormatMaxUnitTimeOutTwo(skillHandler.timerLeftSecond);
                    button.adIcon.enabled = false;
                    button.bg0.sprite = button.holderPanel.GetBgSprite(1);
                    button.bg0.color = button.holderPanel.GetColorByIndex(1);
                    button.skillActionButton.enabled = false;
                    button.skillActionButtonBg0.sprite = button.holderPanel.FindSprite("ui-button-1");
                    break;
                // Prepared is the one state where the skill can be triggered. It looks like None,
                // except the action button is enabled and gets the "ui-button-2" sprite.
                case SkillHandler.SkillState.Prepared:
                    button.skillTimeLabel.enabled = false;
                    button.adIcon.enabled = true;
                    button.bg0.sprite = button.holderPanel.GetBgSprite(0);
                    button.bg0.color = button.holderPanel.GetColorByIndex(0);
                    button.skillActionButtonBg0.sprite = button.holderPanel.FindSprite("ui-button-2");
                    button.skillActionButton.enabled = true;
                    break;
                // CoolDown matches Actived apart from using background index 0.
                case SkillHandler.SkillState.CoolDown:
                    button.skillTimeLabel.enabled = true;
                    button.skillTimeLabel.text = DateFormatHelper.FormatMaxUnitTimeOutTwo(skillHandler.timerLeftSecond);
                    button.adIcon.enabled = false;
                    button.bg0.sprite = button.holderPanel.GetBgSprite(0);
                    button.bg0.color = button.holderPanel.GetColorByIndex(0);
                    button.skillActionButton.enabled = false;
                    button.skillActionButtonBg0.sprite = button.holderPanel.FindSprite("ui-button-1");
                    break;
            }
            
        }
    }
}
