/*
 * A fixed catalog of shop pack ids with their counts and prices. The constructor fills items so
 * that each pack id maps to its count, from 0 for pack 0 up to 100 for pack 4.
 */
using UnityEngine;
using System.Collections.Generic;

public class mStoreInventory {

    public const string SHOP_PACK_0_ID = "shop_pack_0";
    /// <summary>
    /// Pack 0 has no price constant and grants a count of zero.
    /// </summary>
    public const int SHOP_PACK_0_COUNT = 0;

    public const string SHOP_PACK_1_ID = "shop_pack_1";
    public const int SHOP_PACK_1_COUNT = 10;
    public const float SHOP_PACK_1_PRICE = 0.99f;

    public const string SHOP_PACK_2_ID = "shop_pack_2";
    public const int SHOP_PACK_2_COUNT = 25;
    public const float SHOP_PACK_2_PRICE = 1.99f;

    public const string SHOP_PACK_3_ID = "shop_pack_3";
    public const int SHOP_PACK_3_COUNT = 50;
    public const float SHOP_PACK_3_PRICE = 2.99f;

    public const string SHOP_PACK_4_ID = "shop_pack_4";
    public const int SHOP_PACK_4_COUNT = 100;
    public const float SHOP_PACK_4_PRICE = 3.99f;

    // Virtual Currencies
    public const string SHOP_CURRENCY_ID = "currency_shop";   
     

    /// <summary>
    /// Maps a pack id to its count; for example, items[SHOP_PACK_2_ID] is 25.
    /// </summary>
    public Dictionary<string, int> items;
#region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="mStoreInventory"/> class.
    /// </summary>
    public mStoreInventory()
    {
        items = new Dictionary<string, int>();

        // Dictionary.Add throws on a repeated key, so each id constant must stay distinct.
        items.Add(SHOP_PACK_0_ID, SHOP_PACK_0_COUNT);
        items.Add(SHOP_PACK_1_ID, SHOP_PACK_1_COUNT);
        items.Add(SHOP_PACK_2_ID, SHOP_PACK_2_COUNT);
        items.Add(SHOP_PACK_3_ID, SHOP_PACK_3_COUNT);
        items.Add(SHOP_PACK_4_ID, SHOP_PACK_4_COUNT);
    }
	#endregion    
}
