/*
 * Loads the upgrade, skin and language tables on awake. Each table's text asset is read from
 * Resources at "Table/" plus the table name, and its bytes are handed to that table's parse
 * callback. Loading is synchronous, so isTableLoadFinish becomes true within the same call.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// Loads the game's tables from Resources/Table when it awakes.
    /// </summary>
    public class TableModule : AbstractModule
    {
        private bool m_IsTableLoadFinish;

        public bool isTableLoadFinish
        {
            get { return m_IsTableLoadFinish; }
        }

        protected override void OnComAwake()
        {
            TDTableMetaData[] tables = { TDUpgradeItemTable.metaData, TDSkinTable.metaData, TDLanguageTable.metaData };

            for (int i = 0; i < tables.Length; i++)
            {
                TextAsset asset = Resources.Load<TextAsset>("Table/" + tables[i].tableName);
                tables[i].onParse(asset.bytes);
            }

            m_IsTableLoadFinish = true;
        }
    }
}
