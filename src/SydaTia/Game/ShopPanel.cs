/*
 * Shop panel that shows the player's diamond count and closes itself from its back button.
 */
using Qarth;
using Qarth.Extension;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class ShopPanel : AbstractPanel
	{
		[SerializeField]
		private Button m_BackPanel;
		[SerializeField]
		private Text m_DiamondCount;
		[SerializeField]
		private USimpleListView m_ListView;


		protected override void OnOpen()
		{
		}

		protected override void OnPanelOpen(params object[] args)
		{
		}

		protected override void OnUIInit()
		{
			// The count is read once at UI init; nothing here refreshes it when the panel reopens.
			m_DiamondCount.text = DataClassHandler < PlayerInfo >.data.GetDiamondCount().ToString();

			m_BackPanel.onClick.AddListener(() =>
			{
				CloseSelfPanel();
			});
		}
	}
}
