/*
 * Saved state of one upgrade item, holding its table id, its level and an ad-state expiry time,
 * plus a price and a handler derived from its table row. Init must be called after the object is
 * loaded or created: it looks up the row, raises the level to at least 1, computes the price and
 * builds the handler. If the id is missing from the table it logs an error and returns, leaving
 * data and handler null.
 */
using Qarth;
using SydaTia.Game;

namespace SydaTia.Game
{
	public class UpgradeInfo : IDataClass {

		public int m_ItemID;  

		/// <summary>
		/// -1 marks a level never set; Init turns it into 1.
		/// </summary>
		public int m_ItemLevel = -1;

        /// <summary>
        /// Expiry time in seconds, saved as a string.
        /// </summary>
        public string ADStateOverTrick;    
        
		long m_Price;

		TDUpgradeItem m_Data;

		string m_DisplayPriceValue;

		string m_DisplayPriceValueCurrency;

		UpgradeHandler m_Handler;

		public UpgradeInfo()
		{
			SetDirtyRecorder(PlayerInfoMgr.dataDirtyRecorder);
		}  

		public void Init(bool newPlayer)
		{
			m_Data = TDUpgradeItemTable.GetData(m_ItemID); 
			if(m_Data == null)
			{
				Log.e("Invalid UpgradeItem:" + m_ItemID);
				return;
			}

			if (m_ItemLevel < 0 )
            {
                m_ItemLevel = 1;
            }

			CalculatePrice();  

			m_Handler = UpgradeHandlerMgr.CreateItemHandler(m_Data.handler);
			m_Handler.SetInfo(m_Data, this); 
             
          	// New items get new-player setup before their values are initialised.
          	if (newPlayer)
            {
                m_Handler.InitAsNewPlayer();
            }
           
			m_Handler.InitValue();
		}   

        ///----------------------public
		public UpgradeHandler GetHandler()
		{
			return m_Handler;
		}  

		public TDUpgradeItem GetData()
		{
			return m_Data;
		}  


        ///----------------------public
		public int GetItemID()
		{    
			
			return m_ItemID;
		}

		public void SetItemID(int id)
		{       
			m_ItemID = id;
			SetDataDirty();
		}

        public void AddItemLevel(int level)
        {
            // Zero or negative amounts are ignored and the price is not recomputed.
            if (level <= 0)
            {
                return;
            }
            m_ItemLevel += level;

            CalculatePrice();

            SetDataDirty();
        }  

		public int GetItemLevel()
		{
			return m_ItemLevel;
		} 
   
		public long GetPrice()
		{   
			return m_Price;
		}
       
		public string GetDisplayPriceValue(bool currency)
		{
			if(currency)
			{
				return m_DisplayPriceValueCurrency;
			}
			return m_DisplayPriceValue; 
		}
        
        public string GetOverTimeTricks()
        {
            // When no expiry is stored yet, the current time is stored and returned, so the state
            // counts as already expired.
            if (string.IsNullOrEmpty(ADStateOverTrick))
            {
                ADStateOverTrick = Helper.GetCurrentTimeSecond().ToString();
            }
            return ADStateOverTrick;
        }
        /// <summary>
        /// ADStatetime
        /// </summary>
        public void SetAdStateTime(long tricks)
        {           
            var lastTime=long.Parse(this.GetOverTimeTricks());
            // Extends from the stored expiry while it is still in the future, otherwise starts
            // from now: with expiry 1000 and tricks 60, now 900 gives 1060 and now 1100 gives
            // 1160.
            if (lastTime > Helper.GetCurrentTimeSecond())
            {
                lastTime += tricks;
            }else
            {
                lastTime = Helper.GetCurrentTimeSecond() + tricks;
            }
            ADStateOverTrick = lastTime.ToString();
            SetDataDirty();
        }
       
		private void CalculatePrice()
		{ 
			// Price is initPrice * (factor / 100)^(level - 1), truncated: initPrice 100, factor
			// 115 and level 3 give 100 * 1.3225, or about 132.
			m_Price = (long)((UnityEngine.Mathf.Pow(m_Data.priceFactorLevel1 / 100f, m_ItemLevel - 1)) * m_Data.initPrice);   
        
			// Both display strings get the same short form of the price.
			m_DisplayPriceValue = m_DisplayPriceValueCurrency =  BigIntToShortHelper.BigToShortString(m_Price);
		} 
	}
}
