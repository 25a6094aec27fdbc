/*
 * Registers the UI panels with UIDataTable, each with an id, a path under the panel prefix, a flag
 * and a type number. RegisterStaticPanel is static, turns AB mode off and registers only the logo
 * panel. OnComAwake turns AB mode on and registers the engine, SDK and gameplay panels. Both first
 * set the shared path prefixes on PanelData and PageData.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class UIDataModule : AbstractModule
    {
        public static void RegisterStaticPanel()
        {
            InitUIPath();
            // The mode is set before the logo panel is added; RegisterAllPanel sets it to true
            // before its own entries.
            UIDataTable.SetABMode(false);
            UIDataTable.AddPanelData(UIID.LogoPanel, null, "LogoPanel/LogoPanel", true, (int)PanelType.Panel);
        }

        protected override void OnComAwake()
        {
            InitUIPath();
            RegisterAllPanel();
        }


        #region private

        private static void InitUIPath()
        {
            // Each prefix is a format string with one {0} slot; both are static and are written
            // again by every registration path.
            PanelData.PREFIX_PATH = "Resources/UI/Panels/{0}";
            PageData.PREFIX_PATH = "Resources/UI/Panels/{0}";
        }

        private void RegisterAllPanel()
        {
            // Set before all the registrations below, the reverse of the false set in
            // RegisterStaticPanel.
            UIDataTable.SetABMode(true);
            #region EngineUI 
            // The last argument is the literal 1 for some engine panels and (int)PanelType.Panel
            // for the rest.
            UIDataTable.AddPanelData(EngineUI.FloatMessagePanel, null, "Common/FloatMessagePanel", true, 1);
            UIDataTable.AddPanelData(EngineUI.MsgBoxPanel, null, "Common/MsgBoxPanel", true, 1);
            UIDataTable.AddPanelData(EngineUI.HighlightMaskPanel, null, "Guide/HighlightMaskPanel", true, (int)PanelType.Panel);
            UIDataTable.AddPanelData(EngineUI.GuideHandPanel, null, "Guide/GuideHandPanel", true, (int)PanelType.Panel);
            UIDataTable.AddPanelData(EngineUI.MaskPanel, null, "Common/MaskPanel", true, 1);
            UIDataTable.AddPanelData(EngineUI.ColorFadeTransition, null, "Common/ColorFadeTransition", true, 1);
            #endregion

            #region SDKUI
            // The only entry registered here with false as the fourth argument.
            UIDataTable.AddPanelData(SDKUI.AdDisplayer, null, "Common/AdDisplayer", false, 1);
            UIDataTable.AddPanelData(SDKUI.OfficialVersionAdPanel, null, "OfficialVersionAdPanel", true, (int)PanelType.Panel);
            #endregion

            #region GamePlay
            UIDataTable.AddPanelData(UIID.HomePanel, null, "GamePanel/HomePanel", true, (int)PanelType.Panel);
            UIDataTable.AddPanelData(UIID.GearUpgradePanel, null, "GamePanel/GearUpgradePanel", true, (int)PanelType.Panel);
            UIDataTable.AddPanelData(UIID.BonusPanel, null, "GamePanel/BonusPanel", true, (int)PanelType.Panel);
            UIDataTable.AddPanelData(UIID.RatePanel, null, "GamePanel/RatePanel", true, (int)PanelType.Panel);
            UIDataTable.AddPanelData(UIID.BackPanel, null, "GamePanel/BackPanel", true, (int)PanelType.Panel);
            UIDataTable.AddPanelData(UIID.GiftPanel, null, "GamePanel/GiftPanel", true, (int)PanelType.Panel);

            UIDataTable.AddPanelData(UIID.WorldUIPanel, null, "GamePanel/WorldUIPanel", true, (int)PanelType.Panel);
            #endregion
        }
        #endregion

    }
}
