/*
 * Draws one upgrade row for the handler it is given. It fills the current value and unit, then
 * switches the action button between a price, a level requirement and "Max". Locking follows one
 * rule in both helpers: a handler is locked when it is at max level or its limit level is above
 * the player's level. An unlocked handler is enabled only when it is actionable.
 */
using UnityEngine;
using Qarth;

namespace SydaTia.Game
{
    public class ButtonUpdate_Normal : ButtonUpdater
    {
        public override void UpdateButtonUI(UpgradeButton button, UpgradeHandler handler)
        {
            button.actionButton.gameObject.SetActive(true);
            // The display value is parsed to float and printed with the g3 format (three
            // significant digits), so "12.345" shows as "12.3".
            button.currentValueLabel.text = string.Format("{0:g3}", float.Parse(handler.GetDisplayEffectValue(true)));
            button.valueUnitLabel.text = TDLanguageTable.Get(handler.data.unitDisplay);
            button.bg0.sprite = button.holderPanel.GetBgSprite(0);
            UpdateActionButton(button, handler);
        }

        protected void UpdateActionButton(UpgradeButton button, UpgradeHandler handler) {
            // A locked row hides the price and upgrade icon and shows a lock text instead.
            if (handler.isMaxLevel || handler.limitLevel > DataClassHandler<PlayerInfo>.data.GetLevel()) {
                button.priceLabel.enabled = false;
                button.upgradeImage.enabled = false;
                button.lockModelDesLabel.enabled = true;
                // When both conditions hold, the level requirement is shown rather than "Max".
                if (handler.limitLevel > DataClassHandler<PlayerInfo>.data.GetLevel()) {
                    button.lockModelDesLabel.text = "Require Level " + handler.limitLevel;
                }
                else {
                    button.lockModelDesLabel.text = "Max";
                }
            }
            else {
                button.priceLabel.enabled = true;
                button.upgradeImage.enabled = true;
                button.lockModelDesLabel.enabled = false;
                button.priceLabel.text = handler.info.GetDisplayPriceValue(true);
            }
            UpdateActionButtonState(button, handler);
        }

        protected void UpdateActionButtonState(UpgradeButton button, UpgradeHandler handler) {
            // Locked rows always use button background 0 and are disabled, whatever isActionAble
            // says.
            if (handler.isMaxLevel || handler.limitLevel > DataClassHandler<PlayerInfo>.data.GetLevel()) {
                button.actionButton.enabled = false;
                button.actionButtonBg0.sprite = button.holderPanel.GetButtonBgSprite(0);
                return;
            }
            if (handler.isActionAble)
            {
                button.actionButton.enabled = true;
                button.actionButtonBg0.sprite = button.holderPanel.GetButtonBgSprite(1);
            }
            else
            {
                button.actionButton.enabled = false;
                button.actionButtonBg0.sprite = button.holderPanel.GetButtonBgSprite(0);
            }
        }
    }
}
